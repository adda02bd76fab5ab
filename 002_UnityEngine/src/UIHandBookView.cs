/*
 * Shows the hand-book: a scroll list of enemy or decoration entries, switched by two toggles, and
 * a detail panel for the selected entry. InitView builds both lists once from the
 * HandBookDataModule, groups the entries two per row, and hooks the toggles and the list's
 * selection event. Selecting an entry fills the detail panel; an entry the player has not unlocked
 * (an enemy never killed, or a decoration not owned) shows "???" and a black silhouette. Enemy
 * entries also fill up to three task rows, and decoration entries hide those rows.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using UnityEngine.Networking;
using UnityEngine.EventSystems;

public class UIHandBookView : UIBase
{
    [UIItemAttribute("ListHandBook")]
    private UIHandBookScrollView ListHandBook;

    [UIItemAttribute("togEnemy")]
    private Toggle togEnemy;

    [UIItemAttribute("togAccessories")]
    private Toggle togAccessories;

    [UIItemAttribute("picItem")]
    private DragAnimal picItem;

    [UIItemAttribute("picHomeItem")]
    private Image picHomeItem;

    [UIItemAttribute("lblInfo")]
    private Text lblInfo;

    [UIItemAttribute("lblName")]
    private Text lblName;
    protected override void InitView()
    {
        base.InitView();

        // Collects the three task rows UIItemHandBookTask0 to UIItemHandBookTask2; SetTaskData can
        // show at most this many tasks.
        for (int i = 0; i < 3; i++)
        {
            listTask.Add(GetChildElement<UIItemHandBookTask>(string.Format("UIItemHandBookTask{0}", i)));
        }

        togEnemy.onValueChanged.AddListener(OnTogEnemyChanged);
        togAccessories.onValueChanged.AddListener(OnTogAccessoriesChanged);
        ListHandBook.OnActionSelectionChanged += ListHandBookOnOnActionSelectionChanged;
        InitData();

        picHomeItem.gameObject.SetActive(false);

        // Fills the list with enemy rows from the start, so the enemy tab is the default.
        OnTogEnemyChanged(true);
    }

    List<UIItemHandBookTask> listTask = new List<UIItemHandBookTask>();

    /// <summary>
    /// Rows of two entries each; the last row's second slot is null when the count is odd.
    /// </summary>
    protected List<HandBookDataItem[]> listDataEnemy = new List<HandBookDataItem[]>();

    protected List<HandBookDataItem[]> listDataAccessories = new List<HandBookDataItem[]>();

    protected override void Start()
    {
        base.Start();
    }

    protected override void Open(params object[] values)
    {
        base.Open(values);
        SDKManager.LogEvent(PointName.EnterHandBookView, "", false, -1);

        // Setting isOn raises onValueChanged only when the value changes, so the enemy rows are
        // pushed again directly in case the toggle was already on.
        togEnemy.isOn = true;

        OnTogEnemyChanged(true);
    }

    /// <summary>
    /// Latest selection, compared after the atlas load so a result for an older selection is
    /// dropped.
    /// </summary>
    private HandBookDataItem selectData;

    /// <summary>
    /// async void: the decoration branch awaits an atlas load, and stops there when another entry
    /// was selected during the load.
    /// </summary>
    private async void ListHandBookOnOnActionSelectionChanged(int index, HandBookDataItem data)
    {
        selectData = data;
        picHomeItem.gameObject.SetActive(false);
        picItem.gameObject.SetActive(false);
     
        if (data.ItemType == GameItemType.Enemy)
        {
            picItem.LoadShow(data.ActorData);
            lblInfo.text = data.ActorData.EmenyDes;
            lblName.text = data.ActorData.Name;

            // An enemy is unlocked once it has been killed at least once; otherwise the name and
            // description set just above are replaced by "???" and its tasks show in their default
            // state.
            if (SingletonMono<GameManager>.Instance.GameData.GetKillEnemyNum(data.DataTemp.ItemID) > 0)
            {
                SetTaskData(data.listTaskData, data.DataTemp.ItemID, false);
                picItem.SetWhiteColor();
            }
            else
            {
                RefreshUIDefult();
                SetTaskData(data.listTaskData, data.DataTemp.ItemID, true);
            }
            picItem.gameObject.SetActive(true);
        }
        else if (data.ItemType == GameItemType.ItemAccessories)
        {

            picHomeItem.gameObject.SetActive(true);
     
            var _atlas = await ResourcesManager.GetSpriteAtlas("UIHomeItem");
            if (selectData != data)
                return;
            picHomeItem.sprite = _atlas.GetSprite(data.AccessoriesItem.DataTemp.ShowPrefab);
            lblInfo.text = data.AccessoriesItem.DataTemp.ItemDes;
            lblName.text = data.AccessoriesItem.DataTemp.ItemName;
            // Decorations are unlocked by ownership: an owned one shows its sprite in white,
            // others in black.
            if (!SingletonMono<GameManager>.Instance.GameData.ContainsItemAccessories(data.DataTemp.ItemID))
            {
                RefreshUIDefult();
            }
            else
            {
                picHomeItem.color = Color.white;
            }

            foreach (var item in listTask)
            {
                item.gameObject.SetActive(false);
            }
        }
    }

    protected void RefreshUIDefult()
    {
        lblInfo.text = "???";
        lblName.text = "???";
        picItem.SetBalckColor();
        picHomeItem.color = Color.black;
    }

    protected void SetTaskData(List<HandBookTaskData> listTaskData, int id, bool isDefult)
    {
        for (int i = 0; i < listTask.Count; i++)
        {
            // Rows beyond the task count are hidden, and tasks beyond the third are not shown; for
            // example, two tasks show rows 0 and 1 and hide row 2.
            if (i >= listTaskData.Count)
            {
                listTask[i].gameObject.SetActive(false);
            }
            else
            {
                listTask[i].gameObject.SetActive(true);
                if (isDefult)
                {
                    listTask[i].RefreshUIDefult();
                }
                else
                {
                    listTask[i].RefreshUI(listTaskData[i], id);
                }
            }
        }
    }

    /// <summary>
    /// Groups entries into pairs for two-column rows. With five enemies, i = 2 and i = 4 each flush
    /// a full pair, and after the loop the trailing pair is added, giving [e0,e1], [e2,e3],
    /// [e4,null]. An empty list adds no rows.
    /// </summary>
    private void InitData()
    {
        var temp = DataModuleManger.GetDataModule<HandBookDataModule>().GetListByType((int)GameItemType.Enemy);


        HandBookDataItem[] items = new HandBookDataItem[2];
        int index = 0;
        for (int i = 0; i < temp.Count; i++)
        {
            // A full pair is added only when a further entry needs a slot, so the last pair is
            // always left for the check after the loop.
            if (index >= 2)
            {
                listDataEnemy.Add(items);
                items = new HandBookDataItem[2];
                index = 0;
            }

            items[index] = temp[i];
            index++;
        }

        // Adds the trailing pair that the loop never flushed.
        if (index > 0)
        {
            listDataEnemy.Add(items);
        }

        var temp2 = DataModuleManger.GetDataModule<HandBookDataModule>().GetListByType((int)GameItemType.ItemAccessories);

        // Same pairing for decorations, with items and index reset first.
        items = new HandBookDataItem[2];
        index = 0;
        for (int i = 0; i < temp2.Count; i++)
        {
            if (index >= 2)
            {
                listDataAccessories.Add(items);
                items = new HandBookDataItem[2];
                index = 0;
            }

            items[index] = temp2[i];
            index++;
        }

        if (index > 0)
        {
            listDataAccessories.Add(items);
        }
    }

    /// <summary>
    /// Only the toggle being switched on loads its rows; switching off is ignored, so the list is
    /// filled once per tab change.
    /// </summary>
    private void OnTogAccessoriesChanged(bool isSelect)
    {
        if (isSelect)
        {
            ListHandBook.UpdateData(listDataAccessories);
        }
    }

    private void OnTogEnemyChanged(bool isSelect)
    {
        if (isSelect)
        {
            ListHandBook.UpdateData(listDataEnemy);
        }
    }
}
