using System.Linq;
using Xunit;

public class DataTests : GameTest
{
    [Fact]
    public void BootRegistersEveryModuleWithoutErrors()
    {
        Boot();
        var log = UnityEngine.Host.DrainLog();
        Assert.DoesNotContain(log, l => l.StartsWith("[exception]") || l.StartsWith("[error]"));
        Assert.NotNull(DataModuleManger.GetDataModule<FunctionDataModule>());
    }

    [Fact]
    public void ModulesServeTheRowsTheJobsRead()
    {
        var player = DataModuleManger.GetDataModule<ActorDataModule>().GetData(1, ActorType.Player);
        Assert.Equal(Enumerable.Range(1, player.listActorData.Count), player.listActorData.Keys.OrderBy(k => k));
        Assert.True(player.listActorData.Values.All(l => l.LevelUpExp > 0));
        Assert.Null(DataModuleManger.GetDataModule<ActorDataModule>().GetData(1, ActorType.Enemy));

        var skin = DataModuleManger.GetDataModule<ActorSkinDataModule>().GetData(1, 2);
        Assert.Equal(10f, skin.DicAddAttribute[AttributeType.Attack]);
        Assert.Equal(0.2f, skin.DicAddAttribute[AttributeType.AttackSpeed]);
        Assert.Equal(new[] { 30 }, skin.ListSkillID);

        var shop = DataModuleManger.GetDataModule<ShopDataModule>();
        Assert.All(shop.GetItemsByTapIndex(0), i => Assert.Equal(4, i.DataTemp.ItemType));
        Assert.All(shop.GetItemsByTapIndex(1), i => Assert.Equal(6, i.DataTemp.ItemType));
        Assert.Equal(shop.GetAll().Count, shop.GetItemsByTapIndex(0).Count + shop.GetItemsByTapIndex(1).Count);
    }
}
