using System;
using System.Collections.Generic;
using System.Globalization;
using LocalModels.Bean;

/// <summary>
/// 皮肤数据模块: skins are keyed by (ActorId, ID); ID 1 is each actor's default skin.
/// </summary>
public class ActorSkinDataModule : DataModuleBase<ActorSkinDataModule, Skin_Item, ActorSkinDataItem>
{
    public ActorSkinDataModule() : base(DataModuleManger.localModelManager.GetSkin_ItemModelInstance().GetAllElements())
    {
    }

    public ActorSkinDataItem GetData(int actorId, int skinId)
    {
        return listData.Find(x => x.DataTemp.ActorId == actorId && x.DataTemp.ID == skinId);
    }

    public List<ActorSkinDataItem> GetDataArray(int actorId)
    {
        return listData.FindAll(x => x.DataTemp.ActorId == actorId);
    }
}

/// <summary>
/// 皮肤数据. Skin_Item.SkillId is a comma list of SkillTree ids; AddAttribute a comma list of
/// "attributeIndex:value" pairs, the index an AttributeType number, e.g. "2:10,4:0.2".
/// </summary>
public class ActorSkinDataItem : DataItemBase<Skin_Item>
{
    public List<int> ListSkillID = new List<int>();

    public Dictionary<AttributeType, float> DicAddAttribute = new Dictionary<AttributeType, float>();

    public Quality Quality;

    public ActorSkinDataItem(Skin_Item temp) : base(temp)
    {
        foreach (string id in temp.SkillId.Split(',', StringSplitOptions.RemoveEmptyEntries))
        {
            ListSkillID.Add(int.Parse(id));
        }
        foreach (string pair in temp.AddAttribute.Split(',', StringSplitOptions.RemoveEmptyEntries))
        {
            string[] kv = pair.Split(':');
            DicAddAttribute[(AttributeType)int.Parse(kv[0])] = float.Parse(kv[1], CultureInfo.InvariantCulture);
        }
        Quality = (Quality)temp.Quality;
    }
}
