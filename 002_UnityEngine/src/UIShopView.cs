/*
 * Shop panel with two tabs that fill one scroll list from ShopDataModule: the accessories toggle
 * loads tab index 0 and the skin toggle tab index 1. Open logs the visit and selects accessories.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIShopView : UIBase
{
    [UIItem("ListShop")]
    private UIShopScrollView shopScrollView;

    //配饰
    [UIItem("togAccessories")]
    private Toggle togAccessories;

    //皮肤
    [UIItem("togSkin")]
    private Toggle togSkin;

    protected override void InitView()
    {
        base.InitView();
        togAccessories.onValueChanged.AddListener(OnTogAccessoriesValueChanged);
        togSkin.onValueChanged.AddListener(OnTogSkinValueChanged);
    }

    /// <summary>
    /// Reloads on every value change, whether the toggle turns on or off.
    /// </summary>
    private void OnTogSkinValueChanged(bool isSelect)
    {
        shopScrollView.UpdateData(DataModuleManger.GetDataModule<ShopDataModule>().GetItemsByTapIndex(1));
    }

    private void OnTogAccessoriesValueChanged(bool isSelect)    
    {
        shopScrollView.UpdateData(DataModuleManger.GetDataModule<ShopDataModule>().GetItemsByTapIndex(0));
    }

    protected override void Open(params object[] values)
    {
        base.Open(values);
        SDKManager.LogEvent(PointName.EnterShopView);
        // The direct call loads the list even when the toggle was already on and raises no event.
        togAccessories.isOn = true;
        OnTogAccessoriesValueChanged(true);
    }
}
