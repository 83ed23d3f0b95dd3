/// <summary>
/// NONE comes first, so an unset field of this type reads as NONE.
/// </summary>
public enum AnimationType
{
    NONE,
    /// <summary>
    /// From 0.0 to 1.0 - float param
    /// </summary>
    PERCENT,
    /// <summary>
    /// From 0 to count of Frame - int param
    /// </summary>
    FRAME,
    /// <summary>
    /// Aimation situation - use with Animation Custom Situation - int param
    /// </summary>
    SITUATION,
    /// <summary>
    /// Static image - int param - convert int frame from 0 to max
    /// </summary>
    STATIC,
}
