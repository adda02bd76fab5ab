using System;
using System.Collections;
using System.Collections.Generic;
using System.Threading.Tasks;
using Newtonsoft.Json;
using UnityEngine;

/// <summary>
/// The player's saved progress: currencies, owned items, kill and eat counts, handbook claims,
/// sign-in state and unlocked functions. Saved as JSON in PlayerPrefs "GameDataJson" at the end of the frame in
/// which the currencies change, so a price and what it paid for are saved together (nothing saves on quit).
/// </summary>
[JsonObject(MemberSerialization.OptIn)]
public class GameData
{
    [JsonProperty] public int Gold { get; private set; }
    [JsonProperty] public int SkillPoint { get; private set; }
    [JsonProperty] public int CurActorId { get; set; } = 1;

    //七日签到
    [JsonProperty] public string lastStartGameTime;
    [JsonProperty] public int numSevenDay;
    [JsonProperty] public List<int> listSevenDayGet = new List<int>();
    [JsonProperty] public List<int> listSevenDayCanGet = new List<int>();

    [JsonProperty] private List<int> listAccessories = new List<int>();
    [JsonProperty] private List<int> listHomeEnemy = new List<int>();
    [JsonProperty] private Dictionary<int, int> dicKillEnemy = new Dictionary<int, int>();
    [JsonProperty] private Dictionary<int, int> dicEatEnemy = new Dictionary<int, int>();
    // handbook id -> claimed task indexes
    [JsonProperty] private Dictionary<int, List<int>> dicHandBookTask = new Dictionary<int, List<int>>();
    [JsonProperty] private int numGift;
    [JsonProperty] private List<int> listUnlockFunction = new List<int>();

    public event Action<int> ActionOnGoldChanged;
    public static event Action ActionOnSkillPointChange;

    public void AddGold(int num)
    {
        Gold += num;
        SaveAtEndOfFrame();
        ActionOnGoldChanged?.Invoke(Gold);
    }

    public void OnAddSkillPoint(int num)
    {
        SkillPoint += num;
        SaveAtEndOfFrame();
        ActionOnSkillPointChange?.Invoke();
    }

    public void AddItemAccessories(int id)
    {
        if (!listAccessories.Contains(id))
        {
            listAccessories.Add(id);
        }
    }

    public bool ContainsItemAccessories(int id)
    {
        return listAccessories.Contains(id);
    }

    public void AddHomeEnemy(int id)
    {
        if (!listHomeEnemy.Contains(id))
        {
            listHomeEnemy.Add(id);
        }
    }

    public int GetKillEnemyNum(int actorId)
    {
        dicKillEnemy.TryGetValue(actorId, out int num);
        return num;
    }

    public int GetEatEnemyNum(int actorId)
    {
        dicEatEnemy.TryGetValue(actorId, out int num);
        return num;
    }

    public bool HasHandBookTask(int bookId, int index)
    {
        return dicHandBookTask.TryGetValue(bookId, out var list) && list.Contains(index);
    }

    public void AddHandBookTaskComplate(int bookId, int index)
    {
        if (!dicHandBookTask.ContainsKey(bookId))
        {
            dicHandBookTask[bookId] = new List<int>();
        }
        dicHandBookTask[bookId].Add(index);
    }

    public int GetNumGift()
    {
        return numGift;
    }

    public void AddNumGift()
    {
        numGift++;
    }

    public void ResetNumGift()
    {
        numGift = 0;
    }

    public void UnlockFunction(int functionId)
    {
        if (!listUnlockFunction.Contains(functionId))
        {
            listUnlockFunction.Add(functionId);
        }
    }

    public bool IsFunctionUnlock(int functionId)
    {
        return listUnlockFunction.Contains(functionId);
    }

    public bool HaveCurrency(GameItemType itemType, int num)
    {
        switch (itemType)
        {
            case GameItemType.Gold:
                return Gold >= num;
            case GameItemType.SkillPower:
                return SkillPoint >= num;
        }
        return false;
    }

    /// <summary>
    /// Pays the cost when it is affordable; otherwise shows a tip and pays nothing.
    /// </summary>
    public Task<bool> CostCurrency(GameItemType itemType, int num)
    {
        if (!HaveCurrency(itemType, num))
        {
            PopupBoxManager.ShowTip($"{GetGameItemName(itemType, -1)}不足！");
            return Task.FromResult(false);
        }
        if (itemType == GameItemType.Gold)
        {
            AddGold(-num);
        }
        else
        {
            OnAddSkillPoint(-num);
        }
        return Task.FromResult(true);
    }

    public static string GetGameItemName(GameItemType itemType, int id)
    {
        switch (itemType)
        {
            case GameItemType.Gold:
                return "金币";
            case GameItemType.Exp:
                return "经验";
            case GameItemType.SkillPower:
                return "技能点";
            case GameItemType.ItemAccessories:
                return DataModuleManger.GetDataModule<AccessoriesDataModule>().GetData(id).DataTemp.ItemName;
            case GameItemType.Enemy:
                return DataModuleManger.GetDataModule<ActorDataModule>().GetData(id, ActorType.Enemy).Name;
            case GameItemType.Skin:
                int actorId = SingletonMono<GameManager>.Instance.GameData.CurActorId;
                return DataModuleManger.GetDataModule<ActorSkinDataModule>().GetData(actorId, id).DataTemp.Name;
        }
        return string.Empty;
    }

    /// <summary>
    /// The item type's icon in "UIAtlas": "Icon_" + the type name, e.g. "Icon_Gold".
    /// </summary>
    public static async Task<Sprite> GetGameItemPic(GameItemType itemType)
    {
        var spriteAtlas = await ResourcesManager.GetSpriteAtlas("UIAtlas");
        return spriteAtlas.GetSprite("Icon_" + itemType);
    }

    /// <summary>
    /// Hooks the kill and eat counters; safe to call again.
    /// </summary>
    public void RegisetEvent()
    {
        var actorManager = SingletonMono<GameManager>.Instance.ActorManager;
        actorManager.ActionOnActorDie -= OnActorDie;
        actorManager.ActionOnActorDie += OnActorDie;
    }

    private void OnActorDie(ActorComponent actor)
    {
        if (actor.ActorType != ActorType.Enemy)
        {
            return;
        }
        AddCount(dicKillEnemy, actor.Actor.DataTemp.ID);
        // Only the player eats, and only dead enemies: each bite raises the corpse's eat event.
        actor.ActionOnEatCountChangeEvent -= OnEnemyEaten;
        actor.ActionOnEatCountChangeEvent += OnEnemyEaten;
    }

    /// <summary>
    /// Counts an enemy as eaten once its last bite is taken.
    /// </summary>
    private void OnEnemyEaten(ActorComponent actor)
    {
        if (actor.Actor.EatCount == actor.Actor.DataTemp.listActorData[actor.Actor.Level].EatTotal)
        {
            AddCount(dicEatEnemy, actor.Actor.DataTemp.ID);
        }
    }

    private static void AddCount(Dictionary<int, int> dic, int id)
    {
        dic.TryGetValue(id, out int num);
        dic[id] = num + 1;
    }

    private bool isSaving;

    private void SaveAtEndOfFrame()
    {
        if (!isSaving)
        {
            isSaving = true;
            TaskManager.CreateTask(YieldSave());
        }
    }

    IEnumerator YieldSave()
    {
        yield return GameConfig.WaitForEndOfFrame;
        isSaving = false;
        OnSerializable();
    }

    /// <summary>
    /// Saves this data to "GameDataJson", the player's actor to "ActorDataJson".
    /// </summary>
    public void OnSerializable()
    {
        PlayerPrefsTools.SetData(PlayerPrefsKey.GameDataJson, JsonConvert.SerializeObject(this));
        var player = SingletonMono<GameManager>.Instance.Player;
        if (player != null)
        {
            PlayerPrefsTools.SetData(PlayerPrefsKey.ActorDataJson, JsonConvert.SerializeObject(player.Actor));
        }
    }

    /// <summary>
    /// Loads the saved player actor; false when none was saved.
    /// </summary>
    public bool OnDeserializable(out Actor_Player actor)
    {
        string json = PlayerPrefsTools.GetData(PlayerPrefsKey.ActorDataJson);
        actor = string.IsNullOrEmpty(json) ? null : JsonConvert.DeserializeObject<Actor_Player>(json);
        return actor != null;
    }
}
