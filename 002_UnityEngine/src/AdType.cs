/// <summary>
/// Ad formats with explicit values: Reward 0, Insert 1 and Banner 2.
/// </summary>
public enum AdType
{
    Reward = 0,
    Insert = 1,
    Banner = 2,
}
