/*
 * One day tile of the seven-day sign-in reward. Refresh checks whether the day's ID is in the game
 * data's claimable list and in its claimed list. Clicking a claimable tile grants RewardValue of
 * RewardType and moves the ID from the claimable list to the claimed list. It then redraws the
 * tile, raises ActionOnDayClick and logs the sign event.
 */
using System;
using System.Collections.Generic;
using LocalModels.Bean;
using UnityEngine;
using UnityEngine.UI;

public class UIItemSevenDay : UIBase
{
    [UIItem("btnDay")]
    private Button btnDay ;
    
    [UIItem("lblDay")]
    private Text lblDay ;
    
    [UIItem("lblName")]
    private Text lblName ;
    
    [UIItem("lblNum")]
    private Text lblNum ;
    
    [UIItem("picIcon")]
    private Image picIcon ;
    
    [UIItem("picCanGet")]
    private Image picCanGet ;
    
    [UIItem("picReceived")]
    private Image picReceived ;

    private Sign_Item data ;

    public event Action<Sign_Item> ActionOnDayClick;

    /// <summary>
    /// Cached by Refresh; OnBtnDayClick does nothing while it is false.
    /// </summary>
    private bool canGet;
    protected override void InitView()
    {
        base.InitView();
        GameTool.SetBtnFunc(btnDay,OnBtnDayClick);
    }

    public void Refresh(Sign_Item mData)
    {
        data = mData;

        if (SingletonMono<GameManager>.Instance.GameData.listSevenDayCanGet.Contains(data.ID))
        {
            canGet = true;
        }
        else
        {
            canGet = false;
        }
        
        bool hasGet= SingletonMono<GameManager>.Instance.GameData.listSevenDayGet.Contains(data.ID);
        picReceived.gameObject.SetActive(hasGet);
        lblName.text = data.Name;
        lblNum.text = $"x{data.RewardValue}";
        picCanGet.gameObject.SetActive(canGet);
    }

    public void OnBtnDayClick()
    {
        if (canGet)
        {
            var dictionary=new Dictionary<int,(int,int)>();
            dictionary.Add(data.RewardType,(data.RewardValue,0));
            SingletonMono<GameManager>.Instance.AddResList(dictionary, true);
            SingletonMono<GameManager>.Instance.GameData.listSevenDayGet.Add(data.ID);
            // Removing the ID from the claimable list makes the following Refresh set canGet to
            // false, so a second click grants nothing.
            SingletonMono<GameManager>.Instance.GameData.listSevenDayCanGet.Remove(data.ID);
            Refresh(data);
            ActionOnDayClick?.Invoke(data);
            SDKManager.LogEvent(PointName.SignSuccess,data.ID.ToString(), false, -1);
        }
    }
}
