using System.Collections.Generic;
using LocalModels.Bean;

/// <summary>
/// 功能解锁数据模块
/// </summary>
public class FunctionDataModule : DataModuleBase<FunctionDataModule, Function_Item, FunctionDataItem>
{
    public FunctionDataModule() : base(DataModuleManger.localModelManager.GetFunction_ItemModelInstance().GetAllElements())
    {
    }

    /// <summary>
    /// The functions of this unlock type that the player has not unlocked yet.
    /// </summary>
    public List<FunctionDataItem> GetLockFunctionList(FunctionUnlockType unlockType)
    {
        var gameData = SingletonMono<GameManager>.Instance.GameData;
        return listData.FindAll(x => x.DataTemp.UnlockType == (int)unlockType && !gameData.IsFunctionUnlock(x.DataTemp.FunctionId));
    }
}

/// <summary>
/// 功能数据
/// </summary>
public class FunctionDataItem : DataItemBase<Function_Item>
{
    public FunctionDataItem(Function_Item temp) : base(temp)
    {
    }
}
