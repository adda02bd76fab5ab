/*
 * Keeps the player's unlocked skills, which skill sits in each slot, which slots are open and
 * which are cooling down, and runs a slot's skill on request. InitSkillData loads this state from
 * PlayerPrefs as JSON, or starts from defaults, and then calls Init. Init hooks the player's
 * level-up and skin events and replays both once for the current level and skin. Level-ups unlock
 * skills and open slots, while skin changes rebuild the list of special skills for that skin.
 * ReleaseSkill checks cooldown, the equipped skill and energy, applies the effect, then uses
 * DOTween to report cooldown progress and free the slot.
 */
using DG.Tweening;
using FIMSpace.GroundFitter;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using UnityEngine;


/// <summary>
/// Only members marked JsonProperty are saved: owned skills, slot equipment and open slots.
/// Cooldowns and the cached data modules start fresh on every load.
/// </summary>
[JsonObject(MemberSerialization.OptIn)]
public class SkillManager
{
  /// <summary>
  /// Replace makes a loaded list take the place of the default {10, 11} instead of being appended
  /// to it; slotOpen uses the same setting.
  /// </summary>
  [JsonProperty(ObjectCreationHandling = ObjectCreationHandling.Replace)]
    private List<int> haveSkill = new List<int> { 10, 11};
  /// <summary>
  /// Maps slot index to skill ID, with -1 for an emptied slot. Without Replace, loaded entries are
  /// filled into this default map rather than replacing it.
  /// </summary>
  [JsonProperty]
    private Dictionary<int, int> slotEquip = new Dictionary<int, int>() { { 3, 10 }, { 4, 11} };
  [JsonProperty(ObjectCreationHandling = ObjectCreationHandling.Replace)]
    private List<int> slotOpen = new List<int> { 3, 4};
    /// <summary>
    /// Slots currently cooling down; ReleaseSkill adds a slot, and its cooldown tween removes it.
    /// </summary>
    private List<int> slotCD = new List<int>();


    protected SkillTreeDataModule _skillTreeDataModule;
    protected SkillTreeDataItem[] listAllSkillData;
    protected ActorSkinDataModule _actorSkinDataModule;
    private List<SkillTreeDataItem> listSpecialSkillData = new List<SkillTreeDataItem>();



    public bool IsSlotCD(int slotIndex)
    {
        return slotCD.Contains(slotIndex);
    }
    public bool IsSlotCD()
    {
        return slotCD.Count > 0;
    }

    public event Action<int, int> ActionOnEquipSlotChanged;
    public event Action<int> ActionOnSlotOpen;
    /// <summary>
    /// Puts an owned skill into a slot; an unowned ID changes nothing and returns false. If the
    /// skill already sits in another slot, that slot is emptied first. Example with the defaults
    /// {3:10, 4:11}: ChangeEquipSlot(4, 10) sets slot 3 to -1 and fires (3, -1), then puts 10 in
    /// slot 4, fires (4, 10) and returns true. Skill 11 stays owned but unequipped.
    /// </summary>
    public bool ChangeEquipSlot(int slotIndex, int mId)
    {
        bool result = false;
        if (ContainsSkill(mId))
        {
            SDKManager.LogEvent(PointName.EquipSkill, mId.ToString());
            int oldSlot = -1;
            foreach (var item in slotEquip)
            {
                if (item.Value == mId)
                {
                    oldSlot = item.Key;
                    break;
                }
            }
            if (oldSlot != -1)
            {
                slotEquip[oldSlot] = -1;
                ActionOnEquipSlotChanged?.Invoke(oldSlot, -1);
            }
            // A slot missing from the map gives 0 from TryGetValue.
            slotEquip.TryGetValue(slotIndex, out int oldID);
            // When mId was already in slotIndex, the step above set that slot to -1, so it is
            // re-equipped here, both events fire and the method returns true.
            if (oldID != mId)
            {
                slotEquip[slotIndex] = mId;
                ActionOnEquipSlotChanged?.Invoke(slotIndex, mId);
                result = true;
            }
        }
        return result;
    }
    public void UnEquipSlot(int slotIndex)
    {
        // A slot absent from the map yields 0 here, so it is added with -1 and the event still
        // fires.
        slotEquip.TryGetValue(slotIndex, out int oldID);
        if (oldID != -1)
        {
            slotEquip[slotIndex] = -1;
            ActionOnEquipSlotChanged?.Invoke(slotIndex, -1);
        }
    }
    public bool isEquipSkill(int skillId)
    {
        return slotEquip.ContainsValue(skillId);
    }
    public int SlotEquipId(int slotIndex)
    {
        // Unlike the other TryGetValue reads in this class, an absent slot reads as -1 here rather
        // than 0.
        return slotEquip.TryGetValue(slotIndex, out int value) ? value : -1;
    }


    public bool ContainsSkill(int mId)
    {
        return haveSkill.Contains(mId);
    }
    public event Action<int> ActionOnAddSkill;
    /// <summary>
    /// Adds the ID once, logs the unlock and notifies listeners; a repeated ID returns false and
    /// raises no event.
    /// </summary>
    public bool AddSkill(int mId)
    {
        if (!haveSkill.Contains(mId))
        {
            haveSkill.Add(mId);
            SDKManager.LogEvent(PointName.UnlockSkill, mId.ToString());
            ActionOnAddSkill?.Invoke(mId);
            return true;
        }
        return false;
    }


    protected void SlotOpen(int slotIndex)
    {
        if (!slotOpen.Contains(slotIndex))
        {
            slotOpen.Add(slotIndex);
            ActionOnSlotOpen?.Invoke(slotIndex);
        }
    }

    public bool IsSlotOpened(int slotIndex)
    {
        return slotOpen.Contains(slotIndex);
    }



    /// <summary>
    /// Needs GameManager's player and actor to exist. Replaying the two handlers fills the special
    /// skill list for the equipped skin and applies unlocks for the current level only.
    /// </summary>
    void Init()
    {
        _skillTreeDataModule = DataModuleManger.GetDataModule<SkillTreeDataModule>();
        _actorSkinDataModule = DataModuleManger.GetDataModule<ActorSkinDataModule>();
        listAllSkillData = _skillTreeDataModule.GetAllItem();
        SingletonMono<GameManager>.Instance.Player.ActionOnLevelUpEvent += PlayerOnActionOnLevelUpEvent;

        SingletonMono<GameManager>.Instance.Player.ActionOnSkinChanged += PlayerOnActionOnSkinChanged;

        var player = SingletonMono<GameManager>.Instance.Player.Actor as Actor_Player;
        PlayerOnActionOnSkinChanged(player.GetEquipSkinId);
        PlayerOnActionOnLevelUpEvent(player.Level);
    }

    public List<SkillTreeDataItem> ListSpecialSkillData
    {
        get
        {
            return listSpecialSkillData;
        }

        protected set
        {
            listSpecialSkillData = value;
        }
    }

    /// <summary>
    /// Clears and refills the same list object, so callers holding ListSpecialSkillData see the new
    /// contents. A special skill is kept when the skin data for the player's actor and this skin
    /// lists its ID.
    /// </summary>
    private void PlayerOnActionOnSkinChanged(int skinId)
    {
        ListSpecialSkillData.Clear();
        var items = _skillTreeDataModule.GetItemsByType(SkillType.Special);
        var actorSkinData = _actorSkinDataModule.GetData(SingletonMono<GameManager>.Instance.Player.Actor.DataTemp.ID, skinId);
        foreach (var item in items)
        {
            if(actorSkinData.ListSkillID.Contains(item.DataTemp.ID))
            {
                ListSpecialSkillData.Add(item);
            }
        }
    }


    public SkillTreeDataItem GetSkillDataItem(int skillId)
    {
        return _skillTreeDataModule.GetItemDataById(skillId);
    }
    /// <summary>
    /// An emptied slot (-1) gives null, while an absent slot reads 0 and is looked up as skill 0.
    /// </summary>
    public SkillTreeDataItem GetSkillDataItemBySlot(int slotIndex)
    {
        SkillTreeDataItem result = null;
        slotEquip.TryGetValue(slotIndex, out int skillId);
        if (skillId != -1)
        {
            result = GetSkillDataItem(skillId);
        }
        return result;
    }

    /// <summary>
    /// A skill unlocks only when its SkillUnlock equals this exact level. The slot check sits
    /// inside the skill loop, so it runs once per skill. Because SlotOpen ignores slots already
    /// open, only the first pass has an effect. The opened slot is the first index in
    /// SkillSlotOpenCondition whose value equals the level.
    /// </summary>
    private void PlayerOnActionOnLevelUpEvent(int playerLevel)
    {
        foreach (var item in listAllSkillData)
        {
            if (item.DataTemp.SkillUnlock == playerLevel)
            {
                AddSkill(item.DataTemp.ID);
            }
            for (int i = 0; i < GameConfig.SkillSlotOpenCondition.Length; i++)
            {
                if (GameConfig.SkillSlotOpenCondition[i] == playerLevel)
                {
                    SlotOpen(i);
                    break;
                }
            }
        }
    }

    /// <summary>
    /// Returns with no effect when the slot is cooling down, empty, or the actor's energy is below
    /// the skill's cost; energy equal to the cost is enough. actionStart fires before the effect,
    /// and actionComplate fires when the cooldown ends.
    /// </summary>
    public void ReleaseSkill(int slotIndex, Action actionStart, Action<float> actionUpdate, Action actionComplate)
    {
        if (IsSlotCD(slotIndex))
            return;
        var skillItem = GetSkillDataItemBySlot(slotIndex);
        if (skillItem == null)
            return;
        if (SingletonMono<GameManager>.Instance.Player.Actor.CurEnergy < skillItem.DataTemp.SkillExpend)
            return;
        actionStart?.Invoke();
        try
        {
            // The four named skills spend energy and run directly; any other ID goes through the
            // player input's DoSkill.
            switch ((SkillID)skillItem.DataTemp.ID)
            {
                case SkillID.Hawkeye:
                    SingletonMono<GameManager>.Instance.Player.Actor.OnAddEnergy(-skillItem.DataTemp.SkillExpend, AddEneryType.Cost, false);
                    SoundManager.getInstance.PlaySound(SoundName.Hawkeye);
                    SingletonMono<GameManager>.Instance.SkillHawkeye();
                    break;
                case SkillID.RestoreHealth:
                    SingletonMono<GameManager>.Instance.Player.Actor.OnAddEnergy(-skillItem.DataTemp.SkillExpend, AddEneryType.Cost, false);
                    SoundManager.getInstance.PlaySound(SoundName.RestoreHealth);
                    SingletonMono<GameManager>.Instance.Player.Actor.OnAddHp(SingletonMono<GameManager>.Instance.Player.Actor.MaxHp / 2, AddHpType.Skill,false);
                    break;
                case SkillID.Run:
                    SingletonMono<GameManager>.Instance.Player.Actor.OnAddEnergy(-skillItem.DataTemp.SkillExpend, AddEneryType.Cost, false);
                    SoundManager.getInstance.PlaySound(SoundName.StartRun);
                    var input = SingletonMono<GameManager>.Instance.Player.GetComponent<FGroundFitter_Input>();
                    input.SetSprint(true);
                    // This tween from 0 to 1 animates nothing and acts as a timer of SkillTime
                    // seconds that ends the sprint.
                    DOTween.To(() => { return 0; }, x => { }, 1, skillItem.DataTemp.SkillTime).onComplete += () =>
                    {
                        input.SetSprint(false);
                    };
                    break;
                case SkillID.Jump:
                    SingletonMono<GameManager>.Instance.Player.Actor.OnAddEnergy(-skillItem.DataTemp.SkillExpend, AddEneryType.Cost, false);
                    SingletonMono<GameManager>.Instance.Player.GetComponent<FGroundFitter_Input>().Jump();
                    break;
                default:
                    // Energy is spent only if DoSkill reports success. On failure, actionComplate
                    // fires at once and the slot gets no cooldown, although actionStart has
                    // already fired.
                    if (SingletonMono<GameManager>.Instance.Player.input.DoSkill(skillItem.DataTemp.ID))
                    {
                        SingletonMono<GameManager>.Instance.Player.Actor.OnAddEnergy(-skillItem.DataTemp.SkillExpend, AddEneryType.Cost, false);
                        // The sound name is the skill ID plus 100 as text; for example, ID 5 plays
                        // "105".
                        SoundManager.getInstance.PlaySound((skillItem.DataTemp.ID+100).ToString());
                        Debug.Log($"=============释放了技能 id:{skillItem.DataTemp.ID} name:{skillItem.DataTemp.Name}");
                    }
                    else
                    {
                        actionComplate?.Invoke();
                        return;
                    }
                    break;
            }
        }
        catch (Exception e)
        {

            // An exception from an effect is logged and execution continues, so the slot still
            // enters cooldown.
            Debug.LogException(e);
        }
        

        slotCD.Add(slotIndex);
        float cdAmount = 1;
        float duration = skillItem.DataTemp.SkillCD;

        // cdAmount runs from 1 down to 0 over SkillCD seconds, and actionUpdate receives the
        // remaining fraction on each update. On completion, the slot leaves slotCD before
        // actionComplate fires.
        var tween = DOTween.To(() => { return cdAmount; }, x => { cdAmount = x; }, 0, duration);
        tween.onComplete += () => {
            slotCD.Remove(slotIndex);
            actionComplate?.Invoke();
        };
        tween.onUpdate += () => {
            actionUpdate?.Invoke(cdAmount);
        };
    }

    /// <summary>
    /// A missing or empty PlayerPrefs entry gives a default manager; otherwise the stored JSON is
    /// deserialized. Init runs in both cases, so this must be called only after the player exists.
    /// </summary>
    public static SkillManager InitSkillData()
    {
        SkillManager result;
        string resonseJson = PlayerPrefs.GetString("SkillManager", string.Empty);
        if (resonseJson == string.Empty)
        {
            result = new SkillManager();
        }
        else
        {
            result = JsonConvert.DeserializeObject<SkillManager>(resonseJson);
        }
        result.Init();
        return result;
    }
    public void SaveData()
    {
        // Writes only the JsonProperty members, under the same key that InitSkillData reads.
        PlayerPrefs.SetString("SkillManager", JsonConvert.SerializeObject(this));
    }
}
