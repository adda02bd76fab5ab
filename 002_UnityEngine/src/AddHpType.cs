/// <summary>
/// Five hp change sources, numbered from Auto 0 through LevelUp 4.
/// </summary>
public enum AddHpType
{
    Auto,
    Eat,
    Hit,
    Skill,
    LevelUp,
}
