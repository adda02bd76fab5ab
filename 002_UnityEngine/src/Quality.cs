/// <summary>
/// Four quality tiers, from Normal 0 up to Legend 3.
/// </summary>
public enum Quality
{
    Normal,
    Senior,
    Epic,
    Legend
}
