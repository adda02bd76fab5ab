/// <summary>
/// 任务类型
/// </summary>
public enum GameTaskType
{
    /// <summary>
    /// Normal is 0, so an unset task type reads as Normal.
    /// </summary>
    Normal,
    BOSS
}
