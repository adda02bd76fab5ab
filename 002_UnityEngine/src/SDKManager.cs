/*
 * Game-facing static wrapper over LorbetraSdkUtil that names ads and analytics events from
 * ADTrigger values. For ADTrigger.InsertVideo the ad position is "InsertVideo" and the events are
 * "AD_InsertVideo_click", then "_success" or "_fail" once the result arrives.
 */
using System;
using System.Collections.Generic;

public static class SDKManager
{

    public static void ShowInsertVideo()
    {
        ShowVideo(ADTrigger.InsertVideo);
    }
    public static void ShowVideo(ADTrigger aDTrigger, Action VideoCallBack = null)
    {
        LogEvent(GetTriggerPointName(aDTrigger) + "_click");
        // VideoCallBack runs only on a complete view; a failed or closed ad only logs the fail
        // event.
        Action<bool> callBack = delegate (bool isComplete)
        {
            if (isComplete)
            {
                LogEvent(GetTriggerPointName(aDTrigger) + "_success");
                VideoCallBack?.Invoke();
            }
            else
            {
                LogEvent(GetTriggerPointName(aDTrigger) + "_fail");
            }


        };
        LorbetraSdkUtil.GetInstance().CreateAd(GetTriggerName(aDTrigger), callBack);
    }

    public static void ShowBanner(bool isShow = true)
    {
    }
    public static string GetTriggerName(ADTrigger aDTrigger)
    {
        return aDTrigger.ToString();
    }

    public static string GetTriggerPointName(ADTrigger aDTrigger)
    {
        return "AD_" + aDTrigger.ToString();
    }

    public static bool IsEnabledAd(ADTrigger aDTrigger)
    {
        return LorbetraSdkUtil.GetInstance().IsEnabledAd(GetTriggerName(aDTrigger));
    }
    public static void LogEvent(string pointName, string value = "", bool isFirst = false, int levelID = -1)
    {
        LorbetraSdkUtil.GetInstance().LogEvent(pointName, value);
        // First-time events are sent once per key, which is kept in PlayerPrefs; with the default
        // levelID the key ends in "-1", and the event name itself never includes the level.
        if (isFirst)
        {
            string key = $"{GameTool.PointNameFirst(pointName, levelID != -1)}{levelID}";
            if (PlayerPrefsTools.GetData(key, false) == false)
            {
                PlayerPrefsTools.SetData(key, true);
                LorbetraSdkUtil.GetInstance().LogEvent(GameTool.PointNameFirst(pointName, levelID != -1), value);
            }
        }
    }
    /// <summary>
    /// Shared buffer reused by every call; it is cleared first, and a repeated key keeps its last
    /// value.
    /// </summary>
    private static Dictionary<string, string> dicValue = new Dictionary<string, string>();
    public static void LogEvent(string pointName, params LogEventParams[] value)
    {
        dicValue.Clear();
        for (int i = 0; i < value.Length; i++)
        {
            dicValue[value[i].Key] = value[i].Value;
        }

        LorbetraSdkUtil.GetInstance().LogEvent(pointName, dicValue);
    }

}

/// <summary>
/// Key and value pair for the params overload; both are set only by the constructor.
/// </summary>
public class LogEventParams
{
    private string key;
    private string value;
    public string Key { get => key; private set => key = value; }
    public string Value { get => value; private set => this.value = value; }

    public LogEventParams(string key, string value = "")
    {
        this.Key = key;
        this.Value = value;
    }
}
