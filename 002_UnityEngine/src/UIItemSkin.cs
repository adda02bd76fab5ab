/*
 * One skin cell inside a two-cell UIItemSinGroup row. It shows the name and frame in the quality
 * colour, the icon from the skin atlas, a lock mark for skins the player lacks and an equip mark
 * for the current skin. A click reports ItemIndex to the parent group, which turns it into a
 * list-wide index and sends the highlight back through ActionOnSetSelectedChanged. While active,
 * the cell listens for the player's skin change to move the equip mark.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class UIItemSkin : UIBase
{
    [UIItem("picSelect")]
    private Image picSelect;

    [UIItem("picIcon")]
    private Image picIcon;

    /// <summary>
    /// 物品等级品质边框
    /// </summary>
    [UIItem("picQuality")]
    private Image picQuality;

    [UIItem("lblName")]
    private Text lblName;

    [UIItem("picEquip")]
    private Image picEquip;

    [UIItem("picBg")]
    private Button btnClick;

    [UIItem("picLock")]
    private Image picLock;

    /// <summary>
    /// item所在group哪位位置
    /// 默认为0 第1个
    /// </summary>
    public int ItemIndex = 0;
    /// <summary>
    /// Found among the parents in InitView; Start and clicks both go through it.
    /// </summary>
    UIItemSkinGroup uiItemSkinGroup;

    private ActorSkinDataItem data;
    
    protected override void InitView()
    {
        base.InitView();
        GameTool.SetBtnFunc(btnClick, OnTogMyChanged);

        uiItemSkinGroup = transform.GetComponentInParent<UIItemSkinGroup>();
    }
    
    protected override void OnActive()
    {
        base.OnActive();
        SingletonMono<GameManager>.Instance.Player.ActionOnSkinChanged += PlayerOnActionOnSkinChanged;
    }

    protected override void OnDisActive()
    {
        base.OnDisActive();
        SingletonMono<GameManager>.Instance.Player.ActionOnSkinChanged -= PlayerOnActionOnSkinChanged;
    }
    
    private void PlayerOnActionOnSkinChanged(int obj)
    {
        Actor_Player actor = SingletonMono<GameManager>.Instance.Player.Actor as Actor_Player;
        // Compares this cell's skin, set by RefreshItem, with the skin now equipped.
        picEquip.gameObject.SetActive(data.DataTemp.ID == actor.GetEquipSkinId);
    }

    protected override void Start()
    {
        base.Start();
        // Initial highlight: only the first cell of the first row starts selected.
        if (uiItemSkinGroup.Index == 0)
        {
            picSelect.gameObject.SetActive(ItemIndex == 0);
        }
        else
        {
            picSelect.gameObject.SetActive(false);
        }
    }

    private void OnTogMyChanged()
    {
        uiItemSkinGroup.OnTogMyChanged(ItemIndex);
    }

    public void ActionOnSetSelectedChanged(bool isSelect)
    {
        if (isSelect)
        {
            picSelect.gameObject.SetActive(true);
        }
        else
        {
            picSelect.gameObject.SetActive(false);
        }
    }

    public async void RefreshItem(ActorSkinDataItem itemData, bool isSelect)
    {
        if (isSelect)
        {
            picSelect.gameObject.SetActive(true);
        }
        else
        {
            picSelect.gameObject.SetActive(false);
        }

        data = itemData;

        lblName.text = data.DataTemp.Name;
        lblName.color = GameTool.HexToColor(GameConfig.DicQualitColor[data.Quality]);
        picQuality.color = GameTool.HexToColor(GameConfig.DicQualitColor[data.Quality]);
        // Name and frame colours change at once; the icon, lock and equip marks update after the
        // atlas load finishes.
        var spriteAtlas = await ResourcesManager.GetSpriteAtlas("UIAtlasSkin");
        picIcon.sprite = spriteAtlas.GetSprite(data.DataTemp.Icon);


        Actor_Player actor = SingletonMono<GameManager>.Instance.Player.Actor as Actor_Player;
        // The lock shows when the player's ListSkin lacks this skin's ID.
        picLock.gameObject.SetActive(!actor.ListSkin.Contains(data.DataTemp.ID));
        picEquip.gameObject.SetActive(data.DataTemp.ID == actor.GetEquipSkinId);
    }
}
