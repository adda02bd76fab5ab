/// <summary>
/// AttackRange is last, so appending more keeps existing numbers stable.
/// </summary>
public enum AttributeType
{
    MaxHp, //最大血量
    MaxEnergy, //最大耐力值
    Attack, //攻击力
    AttackCost, //攻击消耗
    AttackSpeed, //攻击速度
    WalkSpeed, //走路速度
    RunSpeed, //跑步速度
    RunCost, //跑步消耗
    AttackRange,
}
