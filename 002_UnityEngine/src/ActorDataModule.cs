/*
 * Wraps every Actor_Item row, indexes the wrappers by ID, then files each Level_Item row under its
 * actor and level. GetData hands out an actor only when its type also matches.
 */
using System.Collections.Generic;
using LocalModels.Bean;

/// <summary>
/// 角色数据模块: Actor_Item rows with their Level_Item stat rows.
/// </summary>
public class ActorDataModule : DataModuleBase<ActorDataModule, Actor_Item, ActorDataItem>
{
    public ActorDataModule() : base(DataModuleManger.localModelManager.GetActor_ItemModelInstance().GetAllElements())
    {
        for (int i = 0; i < listData.Count; i++)
        {
            // With a duplicate ID, the later row wins the slot; listData still holds both.
            this.dicData[listData[i].ID] = listData[i];
        }
        // The level rows can only be attached after every actor is indexed above.
        foreach (Level_Item row in DataModuleManger.localModelManager.GetLevel_ItemModelInstance().GetAllElements())
        {
            // Each Level_Item's ActorId must name an actor row, or the indexer throws. A repeated
            // (ActorId, Level) pair keeps the last row.
            this.dicData[row.ActorId].listActorData[row.Level] = row;
        }
    }

    /// <summary>
    /// Null when no actor of that id and type exists.
    /// </summary>
    public ActorDataItem GetData(int id, ActorType type)
    {
        // An existing id with a different ActorType is treated like a missing id.
        if (this.dicData.TryGetValue(id, out ActorDataItem item) && item.DataTemp.ActorType == (int)type)
            return item;
        return null;
    }
}

/// <summary>
/// 角色数据: the actor's columns plus its stats keyed by level.
/// </summary>
public class ActorDataItem : DataItemBase<Actor_Item>
{
    /// <summary>
    /// Despite the name, this is keyed by level number, e.g. listActorData[3] holds the level-3
    /// row.
    /// </summary>
    public Dictionary<int, ActorDataTempBase> listActorData = new Dictionary<int, ActorDataTempBase>();

    public ActorDataItem(Actor_Item temp) : base(temp)
    {
    }

    public int ID => DataTemp.ID;
    public int Type => DataTemp.Type;
    public string Name => DataTemp.Name;
    public string PrefabName => DataTemp.PrefabName;
    public string ShowPrefab => DataTemp.ShowPrefab;
    public float ShowPrefabScale => DataTemp.ShowPrefabScale;
    public string Icon => DataTemp.Icon;
    public string SkillId => DataTemp.SkillId;
    public string Behavior => DataTemp.Behavior;
    public string AttackSound => DataTemp.AttackSound;
    public float AttackCD => DataTemp.AttackCD;
    public string EmenyDes => DataTemp.EmenyDes;
}
