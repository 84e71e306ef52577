/// <summary>
/// Defines FadeManager
/// </summary>
public enum FadeManager
{ 
    fadeIn,
    fadeOut
}
