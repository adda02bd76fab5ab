/*
 * Fills one reward cell: the icon from the item's data in the UI atlas and the count as x plus the
 * number, for example x5.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIRewardItem : UIBase
{
    [UIItem("picIcon")]
    private Image picIcon;

    [UIItem("lblNum")]
    private Text lblNum;

    

    public async void RefreshItem(int itemId, int num)
    {
        ItemDataItem item = DataModuleManger.GetDataModule<ItemDataModule>().GetData(itemId);
        var spriteAtlas = await ResourcesManager.GetSpriteAtlas("UIAtlas");
        picIcon.sprite = spriteAtlas.GetSprite(item.DataTemp.ItemIcon);
        lblNum.text = $"x{num}";
    }
}
