using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Kill-task list on the HUD: one UIItemTask row per target of the current task. Rows are cloned
/// from the child "UIItemTask" and reused, never destroyed (they stay subscribed to task events).
/// </summary>
public class UITaskView : UIBase
{
    [UIItem("UIItemTask")]
    private UIItemTask itemTemplate;

    private List<UIItemTask> listItem = new List<UIItemTask>();

    protected override void InitView()
    {
        base.InitView();
        // The template is the first row, so it never listens without data.
        listItem.Add(itemTemplate);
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
        int i = 0;
        foreach (int id in SingletonMono<GameManager>.Instance.GameTaskManager.listTarget.Keys)
        {
            if (i == listItem.Count)
            {
                listItem.Add(Instantiate(itemTemplate, itemTemplate.transform.parent));
            }
            listItem[i].gameObject.SetActive(true);
            listItem[i].InitData(id);
            i++;
        }
        for (; i < listItem.Count; i++)
        {
            listItem[i].gameObject.SetActive(false);
        }
    }
}
