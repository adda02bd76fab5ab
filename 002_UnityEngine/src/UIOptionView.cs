/*
 * Settings panel: the two sliders and the vibration snap write straight to SoundManager, and Open
 * loads their current values back into the controls. A button calls GameManager.RefreshPlayerPos,
 * limited to once per 60 minutes. The cooldown state lives only in this instance's fields.
 */
using System;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using UnityEngine.UI.Extensions;
using DG.Tweening;
using UnityEngine.Networking;
using UnityEngine.EventSystems;

public class UIOptionView : UIBase
{

	[UIItemAttribute("sliderMusic")]
	private Slider sliderMusic;

    [UIItemAttribute("sliderSound")]
    private Slider sliderSound;

    [UIItemAttribute("snapVibrate")]
	private HorizontalScrollSnap snapVibrate;

	[UIItemAttribute("snapLanguage")]
	private HorizontalScrollSnap snapLanguage;


	[UIItemAttribute("btnPrivacyPolicy")]
	private Button btnPrivacyPolicy;

	[UIItemAttribute("btnServiceRegulations")]
	private Button btnServiceRegulations;

	[UIItemAttribute("btnRefreshPlayerPos")]
    private Button btnRefreshPlayerPos;

    protected override void InitView()
	{
		base.InitView();

		sliderMusic.onValueChanged.AddListener(OnSliderMusicValueChanged);
		sliderSound.onValueChanged.AddListener(OnSliderSoundValueChanged);

		snapVibrate.OnSelectionPageChangedEvent.AddListener(OnSnapVibratePageChanged);

		snapLanguage.OnSelectionPageChangedEvent.AddListener(OnSnapLanguagePageChanged);
		GameTool.SetBtnFunc(btnPrivacyPolicy, OnBtnPrivacyPolicyClick);
		GameTool.SetBtnFunc(btnServiceRegulations, OnBtnServiceRegulations);
		GameTool.SetBtnFunc(btnRefreshPlayerPos, OnBtnRefreshPlayerPosClick);

    }


    /// <summary>
    /// False until the first refresh, so the first use skips the cooldown check.
    /// </summary>
    bool isUsedRefresh;

    DateTime useTime;

    /// <summary>
    /// 刷新玩家位置
    /// </summary>
    private void OnBtnRefreshPlayerPosClick()
    {
      
        var t = DateTime.Now - useTime;

        // Whole minutes left of the 60-minute cooldown; for example, 25.7 minutes after a use
        // gives 60 - 25 = 35, which the tip shows. After 60 minutes it reaches zero or less, and
        // the refresh is allowed again.
        var leftTime = 60 - (int)t.TotalMinutes;

        if(!isUsedRefresh || leftTime <= 0)
        {
            isUsedRefresh = true;
            useTime = DateTime.Now;

            SingletonMono<GameManager>.Instance.RefreshPlayerPos();

            PopupBoxManager.ShowTip("跳出成功");

            return;
        }

        PopupBoxManager.ShowTip(string.Format("使用太频繁，请{0}分钟后再尝试", leftTime));
    }

	private void OnBtnServiceRegulations()
	{
		Application.OpenURL("https://policy.example/terms");
	}

	private void OnBtnPrivacyPolicyClick()
	{
		Application.OpenURL("https://policy.example/terms");
	}

	private void OnSnapLanguagePageChanged(int page)
	{

	}

	private void OnSnapVibratePageChanged(int page)
	{
		// Page 1 turns vibration on and any other page turns it off; Open maps the setting back to
		// page 1 or page 0.
		SingleBase<SoundManager>.getInstance.IsVibrate = (page == 1);
	}

	private void OnSliderSoundValueChanged(float value)
	{
		SingleBase<SoundManager>.getInstance.VolumSound = value;
	}

	private void OnSliderMusicValueChanged(float value)
	{
		SingleBase<SoundManager>.getInstance.VolumMusic = value;
	}

	protected override void Open(params object[] values)
	{
		base.Open(values);

        var playerInfoView = SingleBase<UIManager>.getInstance.GetView<UIPlayerInfoView>();

        // When the player info view exists but is hidden, the panel closes itself at once; the
        // controls below are still set.
        if (playerInfoView !=null && !playerInfoView.gameObject.activeSelf)
        {
            Close(0);
        }

        // Assigning a slider value fires its listener when the value changes, which writes the
        // same value back to SoundManager.
        sliderMusic.value = SingleBase<SoundManager>.getInstance.VolumMusic;
		sliderSound.value = SingleBase<SoundManager>.getInstance.VolumSound;
		snapVibrate.ChangePage(SingleBase<SoundManager>.getInstance.IsVibrate ? 1 : 0);

		SDKManager.LogEvent(PointName.EnterSettingView, "", false, -1);
	}
}
