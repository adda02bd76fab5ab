/*
 * Horizontal shop cell for one accessory or skin offer. UpdateContent stores the offer and
 * redraws, and the cell also redraws whenever the game data reports a gold change. A purchase
 * first awaits CostCurrency, and only on success grants one unit of the item, logs a buy event for
 * accessories and skins, and redraws into the purchased state. RefreshUI derives canBuy from
 * ownership. It then shows either the price button, with a red point when the currency is enough,
 * or the disabled purchased button.
 */
using System ;
using System.Collections.Generic ;
using Coffee.UIExtensions;
using DG.Tweening;
using LocalModels.Bean;
using UnityEngine ;
using UnityEngine.UI ;
using UnityEngine.UI.Extensions ;
using static PopupBoxManager;
using Object = UnityEngine.Object;

public class UIItemShop : FancyScrollRectCell<ShopDataItem, FancyScrollRectContext>
{
    [UIItem("picItemIcon")]
    private Image picItemIcon ;

    [UIItem("lblName")]
    private Text lblName ;

    [UIItem("picGold")]
    private Image picGold ;

    [UIItem("lblBtnBuy")]
    private Text lblBtnBuy ;
    
    [UIItem("btnBuy")]
    private Button btnBuy;
    
    [UIItem("btnBuyDisable")]
    private Transform btnBuyDisable;

    [UIItem("picRedPoint")]
    private Image picRedPoint;

    private Vector3 myPos ;
    private ShopDataItem data;

    /// <summary>
    /// Set by RefreshUI; a click does nothing until a refresh has found the item not yet owned.
    /// </summary>
    private bool canBuy;
    protected override void InitView()
    {
        base.InitView();
        myPos = transform.localPosition;
        GameTool.SetBtnFunc(btnBuy,OnBtnBuyClick);

        // Subscribed once in InitView; the handler skips cells that have no offer yet.
        SingletonMono<GameManager>.Instance.GameData.ActionOnGoldChanged += GameDataOnActionOnGoldChanged;

    }

    private void GameDataOnActionOnGoldChanged(int numGold)
    {
        if (data != null)
        {
            RefreshUI();
        }
    }

    private async void OnBtnBuyClick()
    {
        if (canBuy)
        {
            if (await SingletonMono<GameManager>.Instance.GameData.CostCurrency((GameItemType)data.DataTemp.CostType, data.DataTemp.CostNum))
            {
                var dictionary=new Dictionary<int,(int,int)>();
                // The key is the item type and the value is amount 1 with the item ID, the form
                // AddResList takes.
                dictionary.Add(data.DataTemp.ItemType,(1,data.DataTemp.ItemID));

                foreach (var item in dictionary)
                {
                    switch ((GameItemType)item.Key)
                    {
                        case GameItemType.ItemAccessories:
                            SDKManager.LogEvent(PointName.BuyAccessories,item.Value.Item2.ToString(), false, -1);
                            break;
                        case GameItemType.Skin:
                            SDKManager.LogEvent(PointName.BuySkin,item.Value.Item2.ToString(), false, -1);
                            break;
                    }

                }
                
                SingletonMono<GameManager>.Instance.AddResList(dictionary, false);
                RefreshUI();
            }   
        }
    }

    public override void UpdateContent(ShopDataItem itemData)
    {
        // Each content update writes this cell's Index into the shared context's SelectedIndex.
        Context.SelectedIndex = Index;
        data = itemData;
        RefreshUI();
    }

    protected async void RefreshUI()
    {
        // A later UpdateContent of this recycled cell ends this refresh at its await.
        var item = data;
        if (picItemIcon)
        {
            // Only accessories and skins are handled; for other types the icon, name and canBuy
            // keep their previous values.
            switch ((GameItemType)data.DataTemp.ItemType)
            {
                case GameItemType.ItemAccessories:
                    var dataItem = DataModuleManger.GetDataModule<AccessoriesDataModule>().GetData(data.DataTemp.ItemID);
                    var atlas=await ResourcesManager.GetSpriteAtlas("UIHomeItem");
                    if (item != data)
                        return;
                    picItemIcon.sprite = atlas.GetSprite(dataItem.DataTemp.ShowPrefab) ;
                    lblName.text = dataItem.DataTemp.ItemName ;
                    canBuy = !SingletonMono<GameManager>.Instance.GameData.ContainsItemAccessories(dataItem.DataTemp.ID);
                    break;
                case GameItemType.Skin : 
                    // Skins are looked up for the current player actor, and ownership is checked
                    // on that same actor.
                    Actor_Player player = SingletonMono<GameManager>.Instance.Player.Actor as Actor_Player ;
                    var itemSkin = DataModuleManger.GetDataModule<ActorSkinDataModule>().GetData(player.DataTemp.ID,data.DataTemp.ItemID) ;
                    var atlasSkin=await ResourcesManager.GetSpriteAtlas("UIAtlasSkin");
                    if (item != data)
                        return;
                    picItemIcon.sprite = atlasSkin.GetSprite(itemSkin.DataTemp.Icon);
                    lblName.text = itemSkin.DataTemp.Name ;
                    canBuy = !player.IsHaveSkin(itemSkin.DataTemp.ID);
                    break;
            }

            // All three buy-state objects are hidden first, and then exactly one button is enabled
            // again.
            picRedPoint.gameObject.SetActive(false);
            btnBuyDisable.gameObject.SetActive(false);
            btnBuy.gameObject.SetActive(false);
            if (canBuy)
            {
                btnBuy.gameObject.SetActive(true);
                lblBtnBuy.text = data.DataTemp.CostNum.ToString();
                if (SingletonMono<GameManager>.Instance.GameData.HaveCurrency((GameItemType)data.DataTemp.CostType, data.DataTemp.CostNum))
                {
                    picRedPoint.gameObject.SetActive(true);
                }
            }
            else
            {
                lblBtnBuy.text = "已购买";
                btnBuyDisable.gameObject.SetActive(true);
            }

            // The cost currency icon loads last, after the button state is set.
            picGold.sprite = await GameData.GetGameItemPic((GameItemType)data.DataTemp.CostType) ;
        }
    }

    protected override void UpdatePosition(float position, float viewportPosition) {
        // Cells move along x opposite to the viewport position, keeping y and z from the start
        // position.
        myPos.x = -viewportPosition;
        transform.localPosition = myPos ;
    }
}
