/// <summary>
/// 技能枚举
/// </summary>
public enum SkillType
{
    Attack, //攻击
    Assist, //辅助
    Special //特殊技能
}

/// <summary>
/// IDs are explicit and sparse; values 7 to 9 have no name.
/// </summary>
public enum SkillID
{
    Hawkeye = 5, //鹰眼
    RestoreHealth = 6, //恢复健康
    Run = 10, //跑
    Jump = 11, //跳
}
