/// <summary>
/// Two styles for a locked function: Interactable 0 and Active 1.
/// </summary>
public enum FunctionLockStyle
{
    Interactable,
    Active,
}
