/*
 * Shows seven daily sign-in slots and a claim-all button. Anlyze, run on each Open and callable
 * statically, asks for server time, advances the day counter when the stored start date differs,
 * caps it at 7, queues every unclaimed day up to it in listSevenDayCanGet, and opens this view if
 * any day is queued. ActionOnDayClick from a slot makes the view re-check whether claim-all stays
 * enabled.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using DG.Tweening.Plugins.Options;
using UnityEngine;
using UnityEngine.UI;

public class UISevenDayView : UIBase
{
    [UIItem("btnGetAll")] private Button btnGetAll;

    [UIItem("btnClose")] private Button btnClose;

    [UIItem("PicBG1")] private Image picBG1;

    [UIItem("PicBG2")] private Image picBG2;

    private List<UIItemSevenDay> listBtnDay = new List<UIItemSevenDay>();

    protected override void InitView()
    {
        base.InitView();
        // Slots come from children GroupDay1 to GroupDay7 in day order, which RefreshUI relies on
        // to pair slot i with sign item i.
        for (int i = 1; i <= 7; i++)
        {
            listBtnDay.Add(GetChildElement<UIItemSevenDay>($"GroupDay{i}"));
        }

        GameTool.SetBtnFunc(btnGetAll, OnBtnGetAllClick);
        GameTool.SetBtnFunc(btnClose, OnBtnCloseClick);
    }

    private void OnBtnCloseClick()
    {
        Close();
    }

    protected override void Open(params object[] values)
    {
        base.Open(values);

        SDKManager.LogEvent(PointName.EnterSign);
        Anlyze();

        RefreshUI();
        CanAllGet();

        transform.SetAsLastSibling();
    }

    public void SetPG1()
    {
        picBG1.gameObject.SetActive(true);
        picBG2.gameObject.SetActive(false);
    }

    private void RefreshUI()
    {
        var listSignItem = DataModuleManger.localModelManager.GetSign_ItemModelInstance().GetAllElements();
        // Needs at least seven sign items; slot i shows element i.
        for (int i = 0; i < 7; i++)
        {
            listBtnDay[i].Refresh(listSignItem[i]);
            // This runs on every Open; removing first keeps one handler per slot.
            listBtnDay[i].ActionOnDayClick -= OnActionOnDayClick;
            listBtnDay[i].ActionOnDayClick += OnActionOnDayClick;
        }
    }

    private void OnActionOnDayClick(Sign_Item obj)
    {
        CanAllGet();
    }

    public static void Anlyze()
    {
        // Nothing changes when the server time cannot be fetched (isGet false).
        GameTool.GetServetTime(async (isGet, time) => 
        {
            if (isGet)
            {
                if (string.IsNullOrEmpty(GameManager.Instance.GameData.lastStartGameTime))
                {
                    GameManager.Instance.GameData.numSevenDay += 1;
                }
                else
                {
                    // Parsed with the invariant culture to match the format the time is written in
                    // below.
                    var dt = DateTime.Parse(GameManager.Instance.GameData.lastStartGameTime, CultureInfo.InvariantCulture);
                    // The whole date is compared, so the same day of another month is a new day.
                    if (dt.Date != time.Date)
                    {
                        GameManager.Instance.GameData.numSevenDay += 1;
                        // A new date also resets the daily gift count checked by UIPlayerInfoView.
                        GameManager.Instance.GameData.ResetNumGift();
                    }
                }

                // Caps the counter, so after the seventh day it stays at 7.
                if (SingletonMono<GameManager>.Instance.GameData.numSevenDay > 7)
                {
                    GameManager.Instance.GameData.numSevenDay = 7;
                }

                // With numSevenDay 3, listSevenDayGet holding 1 and an empty can-get list, IDs 2
                // and 3 are queued.
                foreach (var item in DataModuleManger.localModelManager.GetSign_ItemModelInstance().GetAllElements())
                {
                    // Every unclaimed day up to numSevenDay is added once.
                    if (!GameManager.Instance.GameData.listSevenDayGet.Contains(item.ID) &&
                        !GameManager.Instance.GameData.listSevenDayCanGet.Contains(item.ID) &&
                        item.ID <= GameManager.Instance.GameData.numSevenDay)
                    {
                        GameManager.Instance.GameData.listSevenDayCanGet.Add(item.ID);
                    }
                }

                GameManager.Instance.GameData.lastStartGameTime =
                    time.ToString(CultureInfo.InvariantCulture);
                // Opened only when not showing yet, so the call from Open does not open it again.
                if (GameManager.Instance.GameData.listSevenDayCanGet.Count > 0 &&
                    UIManager.getInstance.GetView<UISevenDayView>()?.gameObject.activeSelf != true)
                {
                    var siginView = await UIManager.getInstance.Open<UISevenDayView>();
                    // The view opened from here shows background 1.
                    siginView.SetPG1();
                }
            }

        });
        
    }
    
    private void CanAllGet()
    {
        // Claim-all is enabled only while some day is waiting to be claimed.
        if (GameManager.Instance.GameData.listSevenDayCanGet.Count > 0)
        {
            btnGetAll.interactable = true;
        }
        else
        {
            btnGetAll.interactable = false;
        }
    }

    private void OnBtnGetAllClick()
    {
        // Passes a click to every slot; what each slot does with it is decided in UIItemSevenDay.
        foreach (var item in listBtnDay)
        {
            item.OnBtnDayClick();
        }
    }
}
