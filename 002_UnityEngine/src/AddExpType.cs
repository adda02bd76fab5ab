/// <summary>
/// Three sources for exp gain: Eat 0, Kill 1 and Reward 2.
/// </summary>
public enum AddExpType
{
    Eat,
    Kill,
    Reward,
}
