/// <summary>
/// Values count up from Idle at 0; inserting one renumbers later entries.
/// </summary>
public enum AnimationName
{
    Idle, //待机
    Walk, //走
    Run, //跑
    Jump, //跳
    Attack, //攻击
    Hit,
    Death, //死亡
    Eating, //吃东西
}
