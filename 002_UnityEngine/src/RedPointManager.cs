/*
 * Tracks whether the shop, skill, handbook and gift sections each have something the player can
 * act on, and whether any of them does. The constructor hooks game events, caches shop, skill and
 * enemy handbook data, then runs each check once so the flags match the current save. Each check
 * recomputes its flag from scratch. Only when the result differs from the stored flag does it
 * store it, raise that section's event and call AssayAll to refresh the combined flag. The gift
 * flag changes only through TriggerGiftRedPoint, which the constructor does not call.
 */
using System.Collections.Generic;

public class RedPointManager
{
    protected IList<ShopDataItem> listShopData;
    protected SkillDataItem[] listSkillData;
    protected List<HandBookDataItem> listBookDataData;

    public RedPointManager()
    {
        // The skill-point event is reached through the GameData type itself, while the other three
        // are instance events reached through GameManager, so GameManager's player, actor manager
        // and game data must exist before this constructor runs.
        SingletonMono<GameManager>.Instance.Player.ActionOnEatCountChangeEvent += PlayerOnActionOnEatCountChangeEvent;
        SingletonMono<GameManager>.Instance.ActorManager.ActionOnActorDie += ActorManagerOnActionOnActorDie;
        GameData.ActionOnSkillPointChange += GameDataOnActionOnSkillPointChange;
        SingletonMono<GameManager>.Instance.GameData.ActionOnGoldChanged += GameDataOnActionOnGoldChanged;

        // These collections are read once here; the checks below iterate them and do not reload
        // them.
        listShopData = DataModuleManger.GetDataModule<ShopDataModule>().GetAll();
        listSkillData = DataModuleManger.GetDataModule<SkillDataModule>().GetDataAll();
        listBookDataData = DataModuleManger.GetDataModule<HandBookDataModule>().GetListByType((int)GameItemType.Enemy);

        // Every flag starts false, so these first calls raise events only for sections that turn
        // out true; the null arguments are not read by the handbook checks.
        GameDataOnActionOnGoldChanged(SingletonMono<GameManager>.Instance.GameData.Gold);
        GameDataOnActionOnSkillPointChange();
        ActorManagerOnActionOnActorDie(null);
        PlayerOnActionOnEatCountChangeEvent(null);
    }

    /// <summary>
    /// Each section event passes that section's new flag and fires only when the flag flips;
    /// ActionOnHasRedChanged instead fires on every AssayAll call.
    /// </summary>
    public event System.Action<bool> ActionOnHasRedChanged;
    public event System.Action<bool> ActionOnShopRedChanged;
    public event System.Action<bool> ActionOnSkillRedChanged;
    public event System.Action<bool> ActionOnHandBookRedChanged;
    public event System.Action<bool> ActionOnGiftRedChange;

    private bool hasRedPoint;
    public bool HasRedPoint
    {
        get
        {
            return hasRedPoint;
        }

        protected set
        {
            hasRedPoint = value;
        }
    }
    private bool skillHas;
    public bool SkillHas
    {
        get
        {
            return skillHas;
        }

        protected set
        {
            skillHas = value;
        }
    }
    private bool shopHas;
    public bool ShopHas
    {
        get
        {
            return shopHas;
        }

        protected set
        {
            shopHas = value;
        }
    }
    private bool handBookHas;
    public bool HandBookHas
    {
        get
        {
            return handBookHas;
        }

        protected set
        {
            handBookHas = value;
        }
    }
    private bool giftHas;
    public bool GiftHas
    {
        get
        {
            return giftHas;
        }

        protected set
        {
            giftHas = value;
        }
    }


    /// <summary>
    /// Holds the skill points read by the most recent skill check.
    /// </summary>
    private int skilNum;
    /// <summary>
    /// Looks for any gold-priced shop item the player can afford but does not own yet. Example:
    /// with 500 gold, an item costing 600 is skipped, while an ItemAccessories item costing 500
    /// that the player lacks sets the flag and ends the loop. Items of types other than accessories
    /// and skins never set the flag.
    /// </summary>
    private void GameDataOnActionOnGoldChanged(int mGold)
    {
        bool has = false;
        foreach (var item in listShopData)
        {
            if (item.DataTemp.CostType != (int)GameItemType.Gold)
                continue;
            if (mGold < item.DataTemp.CostNum)
                continue;
            switch ((GameItemType)item.DataTemp.ItemType)
            {
                case GameItemType.ItemAccessories:
                    if (!SingletonMono<GameManager>.Instance.GameData.ContainsItemAccessories(item.DataTemp.ItemID))
                    {
                        has = true;
                    }
                    break;
                case GameItemType.Skin:
                    if (!(SingletonMono<GameManager>.Instance.Player.Actor as Actor_Player).IsHaveSkin(item.DataTemp.ItemID))
                    {
                        has = true;
                    }
                    break;
            }
            if (has)
                break;

        }
        if (has != ShopHas)
        {
            ShopHas = has;
            ActionOnShopRedChanged?.Invoke(ShopHas);
            AssayAll();
        }
    }

    /// <summary>
    /// Recomputes the combined flag as the OR of the four section flags and raises
    /// ActionOnHasRedChanged every time, even when the combined value is unchanged, for example
    /// when shop turns false while skill stays true.
    /// </summary>
    void AssayAll()
    {
        if (SkillHas || ShopHas || HandBookHas || GiftHas)
        {
            HasRedPoint = true;
            ActionOnHasRedChanged?.Invoke(true);
        }
        else
        {
            HasRedPoint = false;
            ActionOnHasRedChanged?.Invoke(false);
        }

    }

    /// <summary>
    /// True when the current skill points cover the next level-up cost of any skill, read from that
    /// skill's level data at the player's current level of it. Example: 3 points against a cost of
    /// 2 sets the flag and stops the scan.
    /// </summary>
    private void GameDataOnActionOnSkillPointChange()
    {
        bool has = false;
        skilNum = SingletonMono<GameManager>.Instance.GameData.SkillPoint;
        Actor_Player player = SingletonMono<GameManager>.Instance.Player.Actor as Actor_Player;
        for (int i = 0; i < listSkillData.Length; i++)
        {
            var item = listSkillData[i];
            // Every skill ID in the data must be a key in dicSkillLevel, or the dictionary indexer
            // throws.
            var level = player.dicSkillLevel[item.DataTemp.ID];
            var cost = item.GetLevelData(level).DataTemp.LevelUpCost;
            if (skilNum >= cost)
            {
                has = true;
                break;
            }
        }
        if (has != SkillHas)
        {
            SkillHas = has;
            ActionOnSkillRedChanged?.Invoke(SkillHas);
            AssayAll();
        }
    }

    /// <summary>
    /// Checks handbook tasks not yet claimed whose kill count (Achievement 0) or eat count
    /// (Achievement 1) has reached the target.
    /// </summary>
    private void ActorManagerOnActionOnActorDie(ActorComponent actorComponent)
    {
        bool has = false;
        foreach (var book in listBookDataData)
        {
            // The break leaves only this task loop; later books are still scanned, but nothing can
            // reset has to false.
            foreach (var task in book.listTaskData)
            {
                if (!SingletonMono<GameManager>.Instance.GameData.HasHandBookTask(book.DataTemp.ID, task.index) && (task.Achievement == (int)AchievementType.Kill ? SingletonMono<GameManager>.Instance.GameData.GetKillEnemyNum(book.DataTemp.ItemID) : SingletonMono<GameManager>.Instance.GameData.GetEatEnemyNum(book.DataTemp.ItemID)) >= task.AchievementNum)
                {
                    has = true;
                    break;
                }
            }
        }

        if (HandBookHas != has)
        {
            HandBookHas = has;
            ActionOnHandBookRedChanged?.Invoke(HandBookHas);
            AssayAll();
        }
    }

    /// <summary>
    /// The same check as the kill handler, so whichever of the two runs last gives the same flag.
    /// </summary>
    private void PlayerOnActionOnEatCountChangeEvent(ActorComponent actorComponent)
    {
        bool has = false;
        foreach (var book in listBookDataData)
        {
            foreach (var task in book.listTaskData)
            {
                if (!SingletonMono<GameManager>.Instance.GameData.HasHandBookTask(book.DataTemp.ID, task.index) && (task.Achievement == (int)AchievementType.Kill ? SingletonMono<GameManager>.Instance.GameData.GetKillEnemyNum(book.DataTemp.ItemID) : SingletonMono<GameManager>.Instance.GameData.GetEatEnemyNum(book.DataTemp.ItemID)) >= task.AchievementNum)
                {
                    has = true;
                    break;
                }
            }
        }

        if (HandBookHas != has)
        {
            HandBookHas = has;
            ActionOnHandBookRedChanged?.Invoke(HandBookHas);
            AssayAll();
        }
    }

    public void TriggerGiftRedPoint()
    {
        // The gift flag shows while fewer than three gifts are counted: 2 gives true, 3 or more
        // gives false.
        bool has = SingletonMono<GameManager>.Instance.GameData.GetNumGift() < 3;
        if (GiftHas != has)
        {
            GiftHas = has;
            ActionOnGiftRedChange?.Invoke(GiftHas);
            AssayAll();
        }
    }
}
