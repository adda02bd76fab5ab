/// <summary>
/// Two indicator shapes: BOX 0 and ARROW 1.
/// </summary>
public enum IndicatorType
{
    BOX,
    ARROW,
}
