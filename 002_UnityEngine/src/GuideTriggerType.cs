/// <summary>
/// 指引枚举
/// </summary>
public enum GuideTriggerType
{
    /// <summary>
    /// Starts at 1, so the default value 0 matches no trigger type.
    /// </summary>
    Click=1,
    JoystikMove=2
}
