/// <summary>
/// Axis choice with three values: Both 0, Horizontal 1 and Vertical 2.
/// </summary>
public enum AxisOptions
{
    Both,
    Horizontal,
    Vertical
}
