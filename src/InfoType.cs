/// <summary>
/// Message kinds, with None as the zero default before three levels.
/// </summary>
public enum InfoType
{
    None,
    Info,
    Warning,
    Error
}
