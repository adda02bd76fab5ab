/// <summary>
/// Constants are compared as strings, so each has its own value.
/// </summary>
public class EventNames
{
    /// <summary>
    /// 抛掉事件名字
    /// </summary>
    public const string APPLICATION_PAUSE = "APPLICATION_PAUSE";
    /// <summary>
    /// 抛掉事件名字
    /// </summary>
    public const string APPLICATION_FOCUS = "APPLICATION_FOCUS";
    /// <summary>
    /// 退出游戏
    /// </summary>
    public const string APPLICATION_Quit = "APPLICATION_Quit";
    /// <summary>
    /// 游戏时间事件
    /// </summary>
    public const string ON_GAME_TIMER = "ON_GAME_TIMER";

    /// <summary>
    /// 游戏物品变化
    /// </summary>
    public const string ITEM_NUM_CHANGE = "ITEM_NUM_CHANGE";
    /// <summary>
    /// 游戏状态变化
    /// </summary>
    public const string OnGameStateChange = "OnGameStateChange";
    /// <summary>
    /// 角色装备
    /// </summary>
    public const string OnActorEquip = "OnActorEquip";
    /// <summary>
    /// 获得宝箱奖励
    /// </summary>
    public const string OnBoxReward = "OnBoxReward";
    /// <summary>
    /// 获得金币
    /// </summary>
    public const string OnTriggerGold = "OnTriggerGold";
    /// <summary>
    /// 进入炮台
    /// </summary>
    public const string OnEnterCannon = "OnEnterCannon";
    /// <summary>
    /// 选中商店物品
    /// </summary>
    public const string OnSelectShopItem = "OnSelectShopItem";
}
