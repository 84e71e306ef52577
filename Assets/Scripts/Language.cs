/// <summary>
/// Two language options, ENGLISH and GERMAN; ENGLISH is the zero default value.
/// </summary>
public enum Language
{
    ENGLISH,
    GERMAN
}
