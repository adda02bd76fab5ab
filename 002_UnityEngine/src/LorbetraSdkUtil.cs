/*
 * Bridges to the Android activity for ads and analytics through Java calls. A persistent singleton
 * GameObject named CALLBACK_OBJ receives ad results. CreateAd stores a callback per ad position
 * and hands the object and method names to the activity, and OnAdCallback later parses the reply
 * and invokes the stored callback. The other calls either send data without waiting or return a
 * flag, and any Java exception is logged instead of thrown.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class LorbetraSdkUtil : MonoBehaviour
{
    /// <summary>
    /// Passed to the activity in CreateAd together with the method name OnAdCallback, so it names
    /// the object that results are sent back to.
    /// </summary>
    public const string CALLBACK_OBJ = "LorbetraSdkUtil";

    /// <summary>
    /// Holds one callback per ad position; a second CreateAd for the same position replaces the
    /// earlier one, and entries are never removed.
    /// </summary>
    private Dictionary<string, Action<bool>> callbackMap = new Dictionary<string, Action<bool>>();

    private static LorbetraSdkUtil instance;
    public static LorbetraSdkUtil GetInstance()
    {
        // AddComponent runs Awake at once, which sets instance, so the new object is returned even
        // on the first call.
        if (instance == null)
        {
            GameObject obj = new GameObject(CALLBACK_OBJ);
            obj.AddComponent<LorbetraSdkUtil>();
        }
        return instance;
    }

    void Awake()
    {
        DontDestroyOnLoad(gameObject);
        instance = this;
    }

    void OnDestroy()
    {
        instance = null;
    }

    /// <summary>
    /// 接收android广告的回调
    /// </summary>
    /// <param name="positionAdResult">广告位置和结果，中间用|分开。例如home|0。0表示完整观看，1表示中途关闭</param>
    public void OnAdCallback(string positionAdResult)
    {
        // Text without '|' gives a single element and is treated as code "0", so "home" counts as
        // complete; "home|1" gives false, and an unknown position is ignored.
        string[] result = positionAdResult.Split('|');
        string adPositionName = result[0];

        string code = (result.Length > 1) ? result[1] : "0";
        if (callbackMap.ContainsKey(adPositionName) && callbackMap[adPositionName] != null)
        {
            callbackMap[adPositionName](code == "0");
        }
    }

    /// <summary>
    /// 创建广告
    /// </summary>
    /// <param name="adPostionName">广告位置，与action.properties里面一样</param>
    /// <param name="callback">播放完成后的回调</param>
    public void CreateAd(string adPostionName, System.Action<bool> callback = null)
    {
        // Registered before the Java call, so a result is delivered even if it arrives quickly.
        // When the call throws, the callback is told the ad failed.
        callbackMap[adPostionName] = callback;
        try
        {
            using (AndroidJavaClass ajc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
            {
                using AndroidJavaObject jo = ajc.GetStatic<AndroidJavaObject>("currentActivity");
                jo.Call("unityShowAd", adPostionName, CALLBACK_OBJ, "OnAdCallback");
            }
        }
        catch (Exception ex)
        {
            Debug.LogError("Unity-ShowAD:" + ex);
            callback?.Invoke(false);
        }
    }

    public bool IsEnabledAd(string adPostionName)
    {
        // Stays false if the Java call throws.
        bool isEnabled = false;
        try
        {
            using (AndroidJavaClass ajc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
            {
                using AndroidJavaObject jo = ajc.GetStatic<AndroidJavaObject>("currentActivity");
                isEnabled = jo.Call<bool>("unityIsEnabledAd", adPostionName);
            }
        }
        catch (Exception ex)
        {
            Debug.LogError("Unity-IsEnabledAd:" + ex);
        }
        return isEnabled;
    }

    /// <summary>
    /// 上报数据
    /// </summary>
    /// <param name="key"></param>
    /// <param name="value"></param>
    public void LogEvent(string key, string value = "")
    {
        try
        {
            using (AndroidJavaClass ajc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
            {
                using AndroidJavaObject jo = ajc.GetStatic<AndroidJavaObject>("currentActivity");
                jo.Call("unityLogEvent", key, value);
            }
        }
        catch (Exception ex)
        {
            Debug.LogError("Unity-LogEvent:" + ex);
        }
    }

    public void LogEvent(string key, Dictionary<string, string> dic)
    {
        try
        {
            using (AndroidJavaClass ajc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
            {
                using AndroidJavaObject jo = ajc.GetStatic<AndroidJavaObject>("currentActivity");
                using AndroidJavaObject map = jo.Call<AndroidJavaObject>("unityLogEventMap");
                foreach (var item in dic)
                {
                    map.Call("put", item.Key, item.Value);
                }
                jo.Call("unityLogEvent", key, map);
            }
        }
        catch (Exception ex)
        {
            Debug.LogError("Unity-LogEvent:" + ex);
        }
    }
}
