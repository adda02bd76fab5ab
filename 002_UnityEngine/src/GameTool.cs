using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// Small helpers shared by the views.
/// </summary>
public static class GameTool
{
    /// <summary>
    /// Binds a button to one handler, replacing earlier ones; a tap plays the button sound.
    /// </summary>
    public static void SetBtnFunc(Button btn, UnityAction call)
    {
        btn.onClick.RemoveAllListeners();
        btn.onClick.AddListener(() =>
        {
            SoundManager.getInstance.PlaySound(SoundName.Button);
            call();
        });
    }

    /// <summary>
    /// Adds an EventTrigger entry on the target's object.
    /// </summary>
    public static void AddListener(Component target, EventTriggerType type, UnityAction<BaseEventData> call)
    {
        var trigger = target.GetComponent<EventTrigger>();
        if (trigger == null)
        {
            trigger = target.gameObject.AddComponent<EventTrigger>();
        }
        var entry = new EventTrigger.Entry { eventID = type };
        entry.callback.AddListener(call);
        trigger.triggers.Add(entry);
    }

    /// <summary>
    /// A child by path.
    /// </summary>
    public static T FindObj<T>(Transform root, string path) where T : Component
    {
        Transform tran = root.Find(path);
        return tran != null ? tran.GetComponent<T>() : null;
    }

    /// <summary>
    /// "RRGGBBAA" to a colour.
    /// </summary>
    public static Color HexToColor(string hex)
    {
        float Part(int i) => hex.Length >= i + 2 ? Convert.ToInt32(hex.Substring(i, 2), 16) / 255f : 1f;
        return new Color(Part(0), Part(2), Part(4), Part(6));
    }

    public static void SplitListInfo(string info, char separator, out List<int> list)
    {
        list = new List<int>();
        if (string.IsNullOrEmpty(info))
        {
            return;
        }
        foreach (var item in info.Split(separator))
        {
            if (!string.IsNullOrWhiteSpace(item))
            {
                list.Add(int.Parse(item));
            }
        }
    }

    /// <summary>
    /// Name of the first-time variant of an analytics point.
    /// </summary>
    public static string PointNameFirst(string pointName, bool isLevel)
    {
        return (isLevel ? "FirstLevel_" : "First_") + pointName;
    }

    /// <summary>
    /// The time of day; this machine's clock answers.
    /// </summary>
    public static void GetServetTime(Action<bool, DateTime> callBack)
    {
        callBack(true, DateTime.Now);
    }

    /// <summary>
    /// A world position as a position on the UI (screen-space canvas).
    /// </summary>
    public static Vector3 WorldToUI(this Vector3 worldPos, Camera camera = null)
    {
        if (camera == null)
        {
            camera = SingletonMono<GameManager>.Instance.mainCamera;
        }
        Vector3 screen = camera.WorldToScreenPoint(worldPos);
        return new Vector3(screen.x, screen.y, 0);
    }
}
