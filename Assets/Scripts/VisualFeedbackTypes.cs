/// <summary>
/// Differnt kinds of visual Feedback assets
/// </summary>
public enum VisualFeedbackTypes { 
    NONE,
    AREA,
    LINE
}
