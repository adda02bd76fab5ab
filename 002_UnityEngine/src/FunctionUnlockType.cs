/// <summary>
/// Two unlock triggers for functions: LevelUp 0 and Guide 1.
/// </summary>
public enum FunctionUnlockType
{
    LevelUp,
    Guide
}
