/*
 * One hand-book entry inside a two-entry row. A click is passed to the parent UIItemHandBookGroup
 * with ItemIndex, and the row turns it into a flat selection index. The row then calls
 * ActionOnSetSelectedChanged back to toggle both selection images. RefreshItem shows an entry as
 * undiscovered, with a placeholder name and a generic icon, until the enemy has at least one kill
 * or the accessory is owned. Once discovered, it shows the real icon and name, plus a red point
 * when a task reward is ready to claim.
 */
using LocalModels.Bean;
using UnityEngine ;
using UnityEngine.UI ;

public class UIItemHandBook : UIBase
{
    [UIItem("picSelect")]
    private Image picSelect ;
    
    [UIItem("picSelect1")]
    private Image picSelect1 ;

    [UIItem("picIcon")]
    private Image picIcon ;
    
    [UIItem("lblName")]
    private Text lblName ;
    
    [UIItem("picRedPoint")]
    private Image picRedPoint;

    private Button togMy ;

    /// <summary>
    /// Column within the parent row, 0 or 1; the row combines it with its own index to build the
    /// flat selection index.
    /// </summary>
    public int ItemIndex;

    private UIItemHandBookGroup uiItemHandBookGroup;

    private HandBookDataItem data ;

    protected override void InitView()
    {
        base.InitView();
        togMy = GetComponent<Button>() ;
        GameTool.SetBtnFunc(togMy,OnTogMyChanged);
        // Found by searching the parents, so this item must sit under a UIItemHandBookGroup.
        uiItemHandBookGroup = transform.GetComponentInParent<UIItemHandBookGroup>();
    }

    protected override void Start()
    {
        base.Start();
        // Sets the initial highlight: only column 0 of row 0 starts selected.
        if (uiItemHandBookGroup.Index == 0)
        {
            picSelect1.gameObject.SetActive(ItemIndex==0);
            picSelect.gameObject.SetActive(ItemIndex==0);
        }
        else
        {
            picSelect1.gameObject.SetActive(false);
            picSelect.gameObject.SetActive(false);
        }
    }

    private void OnTogMyChanged()
    {
        uiItemHandBookGroup.OnTogMyChanged(ItemIndex);
    }

    public void ActionOnSetSelectedChanged(bool isSelect)
    {
        if (isSelect)
        {
            picSelect1.gameObject.SetActive(true);
            picSelect.gameObject.SetActive(true);
        }
        else
        {
            picSelect1.gameObject.SetActive(false);
            picSelect.gameObject.SetActive(false);
        }
    }

    protected async void RefreshUIDefult()
    { 
        // Placeholder for an entry not yet discovered. The red point is hidden and the icon
        // depends on the entry type; other types keep their previous sprite.
        lblName.text = "??????";
        picRedPoint.gameObject.SetActive(false);
        if (data.ItemType == GameItemType.Enemy)
        {
            var atlas = await ResourcesManager.GetSpriteAtlas("UIAtlas");
            picIcon.sprite = atlas.GetSprite("UI_TC_tujian_09");
        }else if (data.ItemType == GameItemType.ItemAccessories)
        {
            var atlas = await ResourcesManager.GetSpriteAtlas("UIAtlas");
            picIcon.sprite = atlas.GetSprite("UI_TJ_tj_015");
        }
    }

    public async void RefreshItem(HandBookDataItem itemData, bool isSelect)
    {
        if (isSelect)
        {
            picSelect1.gameObject.SetActive(true);
            picSelect.gameObject.SetActive(true);
        }
        else
        {
            picSelect1.gameObject.SetActive(false);
            picSelect.gameObject.SetActive(false);
        }

        data = itemData;
        
        // Discovery gate: an enemy needs GetKillEnemyNum above 0, and an accessory must be in the
        // owned set; other item types skip the gate.
        if (data.ItemType==GameItemType.Enemy)
        {
            if (SingletonMono<GameManager>.Instance.GameData.GetKillEnemyNum(data.DataTemp.ItemID) <= 0)
            {
                RefreshUIDefult();
                return;
            }
        }else if (data.ItemType == GameItemType.ItemAccessories)
        {
            if (!SingletonMono<GameManager>.Instance.GameData.ContainsItemAccessories(data.DataTemp.ItemID))
            {
                RefreshUIDefult();
                return;
            }
        }

        bool hasCanAchment = false;
        // Stops at the first task not yet claimed whose AchievementNum the kill count (Achievement 0)
        // or eat count for this ItemID reaches.
        foreach (var item in itemData.listTaskData)
        {
            if (!SingletonMono<GameManager>.Instance.GameData.HasHandBookTask(data.DataTemp.ID, item.index) && (item.Achievement == (int)AchievementType.Kill ? SingletonMono<GameManager>.Instance.GameData.GetKillEnemyNum(data.DataTemp.ItemID) : SingletonMono<GameManager>.Instance.GameData.GetEatEnemyNum(data.DataTemp.ItemID)) >= item.AchievementNum )
            {
                hasCanAchment = true ;
                break;
            }
        }

        // The red point is set before the awaited atlas load, so it updates without waiting for
        // the icon.
        picRedPoint.gameObject.SetActive(hasCanAchment);
        
        if (data.ItemType==GameItemType.Enemy)
        {
            var atlas=await ResourcesManager.GetSpriteAtlas("UIAtlas");
            picIcon.sprite = atlas.GetSprite(data.ActorData.Icon) ;
            lblName.text = data.ActorData.Name ;
        }else if (data.ItemType == GameItemType.ItemAccessories)
        {
            var atlas=await ResourcesManager.GetSpriteAtlas("UIAtlas");
            picIcon.sprite = atlas.GetSprite(data.AccessoriesItem.DataTemp.ItemImage) ;
            lblName.text = data.AccessoriesItem.DataTemp.ItemName ;
        }
    }
}
