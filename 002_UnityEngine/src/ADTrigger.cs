/// <summary>
/// Int-backed ad triggers numbered upward from InsertVideo = 0, so ClickMap is 12.
/// </summary>
public enum ADTrigger : int
{
    InsertVideo = 0,
    SkillPoint,
    NoGold,
    ItemGet,
    Gift,
    TaskComplete,
    AdAddGoldNum,
    LevelUp,
    SkillPointLevelUp,
    ActorDie,
    FunctionUnlock,
    ClickPlayerHead,
    ClickMap,
}
