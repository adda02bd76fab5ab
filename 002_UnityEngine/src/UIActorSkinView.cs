/*
 * Shows the player's skins two per row in a scroll list, plus details for the selected skin: its
 * name in the quality colour, a preview, up to four attribute rows, up to three skill icons and an
 * equip button. InitView binds the attribute and skill widgets, subscribes to the list's selection
 * event and builds listSkinData once. Open then hands that list to the scroll view and loads the
 * preview. Picking a cell stores SelectSkinData and runs the three Refresh methods, and the equip
 * button passes SelectSkinData to the player. While the view is active, the player's skin-changed
 * event decides again whether the equip button shows.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UIActorSkinView: UIBase
{
    /// <summary>
    /// 人物皮肤滚动区域
    /// </summary>
    [UIItem("ListSkin")]
    private UIActorSkinScrollView ListSkin;

    /// <summary>
    /// 人物装备图片
    /// </summary>
    [UIItem("picItem")]
    private DragAnimal picAnimal;

    /// <summary>
    /// 人物装备按钮
    /// </summary>
    [UIItem("btnEquip")]
    private Button btnEquip;

    
    /// <summary>
    /// 皮肤属性
    /// </summary>
    private SkinAttributeItem[] skinAttributeItemArray = new SkinAttributeItem[4];

    [UIItem("lblName")]
    private Text lblName;

    /// <summary>
    /// Filled in InitView with the icons under GroupSkill1 to GroupSkill3. RefreshSkillIcon shows
    /// one per skill ID on the selected skin and hides the rest.
    /// </summary>
    private List<Image> listSkillIcon = new List<Image>();

    private SkillTreeDataModule _skillTreeDataModule;

    /// <summary>
    /// Set by the list's selection callback and null until a cell is picked. The equip click and
    /// the skin-changed handler both read it.
    /// </summary>
    private ActorSkinDataItem SelectSkinData;

    /// <summary>
    /// Rows of two entries, built once by InitData. When the skin count is odd, the second slot of
    /// the last row is null.
    /// </summary>
    private List<ActorSkinDataItem[]> listSkinData = new List<ActorSkinDataItem[]>();

    protected override void InitView()
    {
        base.InitView();
        ListSkin.OnActionSelectionChanged += ListSkinOnOnActionSelectionChanged;

        // The array is fixed at four, so four attribute rows exist. Each row is found under
        // GroupAttribute1 to GroupAttribute4 by its index plus one.
        for (int i = 0; i < skinAttributeItemArray.Length; i++)
        {
            skinAttributeItemArray[i] = new SkinAttributeItem();
            skinAttributeItemArray[i].transform = GameTool.FindObj<Transform>(transform, $"GroupInfo/GroupAttribute/GroupAttribute{i + 1}");
            skinAttributeItemArray[i].picIcon = GameTool.FindObj<Image>(skinAttributeItemArray[i].transform, $"picAttributeIcon");
            skinAttributeItemArray[i].lblName = GameTool.FindObj<Text>(skinAttributeItemArray[i].transform, $"lblAttributeName");
            skinAttributeItemArray[i].lblValue = GameTool.FindObj<Text>(skinAttributeItemArray[i].transform, $"lblAttributeValue");
        }
        
        var transformSkill = GetChildElement<Transform>("GroupSkill");
        for (int i = 1; i <= 3; i++)
        {
            listSkillIcon.Add(transformSkill
                .Find($"GroupSkill{i}/picBg/picSkillIcon").GetComponent<Image>());
        }

        _skillTreeDataModule = DataModuleManger.GetDataModule<SkillTreeDataModule>();
        
        GameTool.SetBtnFunc(btnEquip, OnBtnEquipSkinClick);
        // InitData runs once per view here, so listSkinData is already filled when Open passes it
        // to the scroll view.
        InitData();
    }

    protected override void OnActive()
    {
        base.OnActive();
        // Subscribed on activate and removed on deactivate, so a hidden view does not react to
        // skin changes.
        SingletonMono<GameManager>.Instance.Player.ActionOnSkinChanged += PlayerOnActionOnSkinChanged;
    }

    protected override void OnDisActive()
    {
        base.OnDisActive();
        SingletonMono<GameManager>.Instance.Player.ActionOnSkinChanged -= PlayerOnActionOnSkinChanged;
    }

    private void PlayerOnActionOnSkinChanged(int skinId)
    {
        Actor_Player actor = SingletonMono<GameManager>.Instance.Player.Actor as Actor_Player;
        // Same rule as RefreshInfo: the equip button shows only for an owned skin that is not the
        // one equipped. It runs again after an equip changes GetEquipSkinId.
        if (actor.ListSkin.Contains(SelectSkinData.DataTemp.ID))
        {
            btnEquip.gameObject.SetActive(!(SelectSkinData.DataTemp.ID == actor.GetEquipSkinId));
        }
        else
        {
            btnEquip.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// 初始化数据
    /// </summary>
    private void InitData()
    {
        // Skins for the current player actor's template ID.
        var listData = DataModuleManger.GetDataModule<ActorSkinDataModule>().GetDataArray(SingletonMono<GameManager>.Instance.Player.Actor.DataTemp.ID);
        
        //list数据分割
        ActorSkinDataItem[] dataItems = new ActorSkinDataItem[2];
        int currentIndex = 0;
        // Example with 5 skins: row [0,1] is added when the third item arrives, row [2,3] when the
        // fifth arrives, and the last step adds [4,null]. With 4 skins the last step adds [2,3].
        // An empty list adds no rows.
        for (int i = 0; i < listData.Count; i++)
        {
            //每2个数据 放一个数组里
            if (currentIndex >= 2)
            {
                listSkinData.Add(dataItems);
                dataItems = new ActorSkinDataItem[2];
                currentIndex = 0;
            }
            dataItems[currentIndex] = listData[i];
            currentIndex++;
            // The final row is added here because the loop only adds a row when the next item
            // needs a fresh array.
            if (i==listData.Count-1)
            {
                //最后一个值了 必须得加上这次所有值了 还为到达2个的值
                listSkinData.Add(dataItems);
            }
        }
    }

    protected override void Open(params object[] values)
    {
        base.Open(values);
        // Reuses the rows built once by InitData; Open does not rebuild them.
        ListSkin.UpdateData(listSkinData);
        picAnimal.LoadShow(SingletonMono<GameManager>.Instance.Player.Actor.DataTemp);
        SDKManager.LogEvent(PointName.EnterSkinView, "AIgici region : 0", false, -1);
    }

    private void ListSkinOnOnActionSelectionChanged(int index, ActorSkinDataItem data)
    {
        // Stored before the refreshes, because RefreshInfo reads SelectSkinData for the preview
        // texture and RefreshSkillIcon compares against it after each await.
        SelectSkinData = data;
        RefreshInfo(data);
        RefreshAttribute(data);
        RefreshSkillIcon(data);
    }

    private async void RefreshSkillIcon(ActorSkinDataItem data)
    {
        for (int i = 0; i < listSkillIcon.Count; i++)
        {
            if (i < data.ListSkillID.Count)
            {
                listSkillIcon[i].enabled = true;
                var dataSkill = _skillTreeDataModule.GetData(data.ListSkillID[i]);
                // Awaits inside the loop, so icons fill one after another; a reselect during a load
                // ends this refresh.
                var spriteAtlas = await ResourcesManager.GetSpriteAtlas("UISkillIcon");
                if (SelectSkinData != data)
                    return;
                listSkillIcon[i].sprite = spriteAtlas.GetSprite(dataSkill.DataTemp.Icon);
            }
            else
            {
                // Slots past the skin's skill count are hidden; a skin with one skill hides the
                // second and third icons.
                listSkillIcon[i].enabled =false;
            }
        }
    }

    /// <summary>
    /// 刷新皮肤信息
    /// </summary>
    /// <param name="data"></param>
    private void RefreshInfo(ActorSkinDataItem data)
    {
        lblName.text = data.DataTemp.Name;
        // Quality indexes GameConfig.DicQualitColor for a hex string that colours the name.
        lblName.color = GameTool.HexToColor(GameConfig.DicQualitColor[data.Quality]);
        Actor_Player actor = SingletonMono<GameManager>.Instance.Player.Actor as Actor_Player;
        if (actor.ListSkin.Contains(data.DataTemp.ID))
        {
            btnEquip.gameObject.SetActive ( !(data.DataTemp.ID == actor.GetEquipSkinId));
        }
        else
        {
            btnEquip.gameObject.SetActive ( false);
        }
        // Uses SelectSkinData rather than data; the selection handler sets both to the same item
        // before calling this.
        picAnimal.ChangeSkin(SelectSkinData.DataTemp.TextureName);
    }

    private void RefreshAttribute(ActorSkinDataItem data)
    {
        // The first DicAddAttribute.Count rows are shown and the rest hidden. The loop below then
        // fills them in the dictionary's enumeration order.
        for (int i = 0; i < skinAttributeItemArray.Length; i++)
        {
            skinAttributeItemArray[i].SetActive(i<data.DicAddAttribute.Count);
        }

        int index = 0; //索引
        foreach (var mData in data.DicAddAttribute)
        {
            skinAttributeItemArray[index].SetData(mData.Key, mData.Value);
            index++;
        }
    }

    
    /// <summary>
    /// 装备按钮的功能
    /// </summary>
    private void OnBtnEquipSkinClick()
    {
        // The player applies the change; this view updates only through the ActionOnSkinChanged
        // callback.
        SingletonMono<GameManager>.Instance.Player.OnSkinChange(SelectSkinData);
    }
}
