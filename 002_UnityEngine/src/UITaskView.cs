using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Kill-task list on the HUD: one UIItemTask row per target of the current task and one UIRewardItem per
/// reward. Rows are cloned from the first child of each kind and reused, never destroyed (task rows stay
/// subscribed to task events).
/// </summary>
public class UITaskView : UIBase
{
    [UIItem("UIItemTask")]
    private UIItemTask itemTemplate;

    [UIItem("UIRewardItem")]
    private UIRewardItem rewardTemplate;

    private List<UIItemTask> listItem = new List<UIItemTask>();
    private List<UIRewardItem> listReward = new List<UIRewardItem>();

    protected override void InitView()
    {
        base.InitView();
        // The templates are the first rows, so a task row never listens without data.
        listItem.Add(itemTemplate);
        listReward.Add(rewardTemplate);
    }

    protected override void OnActive()
    {
        base.OnActive();
        SingletonMono<GameManager>.Instance.GameTaskManager.ActionOnTaskChanged += RefreshUI;
    }

    protected override void OnDisActive()
    {
        base.OnDisActive();
        SingletonMono<GameManager>.Instance.GameTaskManager.ActionOnTaskChanged -= RefreshUI;
    }

    protected override void Open(params object[] values)
    {
        base.Open(values);
        RefreshUI();
    }

    private void RefreshUI()
    {
        var manager = SingletonMono<GameManager>.Instance.GameTaskManager;
        int i = 0;
        foreach (int id in manager.listTarget.Keys)
        {
            GetRow(listItem, i++, Vector3.down * 70).InitData(id);
        }
        HideRows(listItem, i);
        GameTool.SplitListInfo(manager.TaskData.ReawardID, ',', out List<int> listType);
        GameTool.SplitListInfo(manager.TaskData.RewardNum, ',', out List<int> listNum);
        for (i = 0; i < listType.Count; i++)
        {
            GetRow(listReward, i, Vector3.right * 100).RefreshItem(listType[i], listNum[i]);
        }
        HideRows(listReward, i);
    }

    /// <summary>
    /// Row i, cloned from the first and placed one step further on when it does not exist yet.
    /// </summary>
    private static T GetRow<T>(List<T> list, int i, Vector3 step) where T : Component
    {
        if (i == list.Count)
        {
            list.Add(Instantiate(list[0], list[0].transform.parent));
            list[i].transform.localPosition = list[0].transform.localPosition + step * i;
        }
        list[i].gameObject.SetActive(true);
        return list[i];
    }

    private static void HideRows<T>(List<T> list, int from) where T : Component
    {
        for (int i = from; i < list.Count; i++)
        {
            list[i].gameObject.SetActive(false);
        }
    }
}
