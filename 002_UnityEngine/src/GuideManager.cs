using System;
using System.Collections;
using System.Collections.Generic;
using Newtonsoft.Json;

/// <summary>
/// New-user guide: runs the steps of a NewUserGuide_Item through UIGuideView and remembers the
/// finished guides in PlayerPrefs "GuideManager".
/// </summary>
[JsonObject(MemberSerialization.OptIn)]
public class GuideManager
{
    private const string SaveKey = "GuideManager";

    //完成的引导
    [JsonProperty] private List<int> listComplate = new List<int>();

    private NewUserGuideDataItem curGuide;
    private int stepIndex;

    public event Action<int> ActionOnComplateGuide;

    /// <summary>
    /// Loads the progress; the first guide, if not done, opens a frame later, once GameManager
    /// holds this manager and the HUD is open.
    /// </summary>
    public static GuideManager InitData()
    {
        string json = PlayerPrefsTools.GetData(SaveKey);
        var manager = string.IsNullOrEmpty(json) ? new GuideManager() : JsonConvert.DeserializeObject<GuideManager>(json);
        var guide = DataModuleManger.GetDataModule<NewUserGuideDataModule>().GetDataAll()[0];
        if (!manager.listComplate.Contains(guide.DataTemp.ID))
        {
            manager.curGuide = guide;
            manager.stepIndex = 0;
            TaskManager.CreateTask(manager.YieldShowStep());
        }
        return manager;
    }

    public void SaveData()
    {
        PlayerPrefsTools.SetData(SaveKey, JsonConvert.SerializeObject(this));
    }

    public bool GetCanSkip()
    {
        return curGuide.DataTemp.IsForce != 1;
    }

    public void OnSkip()
    {
        if (curGuide != null)
        {
            ComplateGuide();
        }
    }

    /// <summary>
    /// Goes to the next step; ignored while no guide runs.
    /// </summary>
    public void OnComplateStep()
    {
        if (curGuide == null)
        {
            return;
        }
        stepIndex++;
        if (stepIndex < curGuide.listContain.Count)
        {
            ShowStep();
        }
        else
        {
            ComplateGuide();
        }
    }

    private IEnumerator YieldShowStep()
    {
        yield return null;
        ShowStep();
    }

    private async void ShowStep()
    {
        var view = await UIManager.getInstance.Open<UIGuideView>();
        view.RefreshUI(DataModuleManger.GetDataModule<NewUserGuideListDataModule>().GetItemDataById(curGuide.listContain[stepIndex]));
    }

    private void ComplateGuide()
    {
        int id = curGuide.DataTemp.ID;
        curGuide = null;
        listComplate.Add(id);
        ActionOnComplateGuide?.Invoke(id);
        SingletonMono<GameManager>.Instance.OnCheckFunctionUnlock(FunctionUnlockType.Guide, id);
        // Saves the unlocked functions with the guide.
        SingletonMono<GameManager>.Instance.SaveData();
    }
}
