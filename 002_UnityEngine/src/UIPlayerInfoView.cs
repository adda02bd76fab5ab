/*
 * Drives the player info panel that pauses play. On open it saves, closes the gameplay view, fills
 * head icon, level, experience and gold, scales and fades itself in, and opens the skill tab. The
 * bottom toggles each open one sub-view through UIManager and record it in openView, which the
 * close button hides after returning to the gameplay view. Gold and red-point labels follow events
 * from GameData and the red point manager, subscribed once in InitView. The gift button grants up
 * to three daily gold packs, the first free and the rest after a video.
 */
using System;
using Cysharp.Threading.Tasks;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class UIPlayerInfoView : UIBase
{
    /// <summary>
    /// Duration in seconds of the open and close tweens; Close also hands it to the base close.
    /// </summary>
    public float scaleTime = 1f;
    /// <summary>
    /// Scale factor the panel starts from when opening and ends at when closing; with the default 2
    /// and an original scale of 1 it shrinks from 2 to 1 on open.
    /// </summary>
    public float scaleNew = 2f;

    /// <summary>
    /// Alpha of the CanvasGroup at the far end of the tweens, 0 by default, so the panel fades in
    /// from transparent and out to transparent.
    /// </summary>
    public float alphaNew;

    /// <summary>
    /// Ease curve shared by the scale tween and the alpha tween.
    /// </summary>
    public AnimationCurve animationCurve;

    [UIItem("picHead")] private Image picHead;

    //等级
    [UIItem("lblLevel")] private Text lblLevel;

    //经验条
    [UIItem("picExpSlider")] private Image picExpSlider;

    //经验值
    [UIItem("lblExpValue")] private Text lblExpValue;
    //关闭按钮
    [UIItem("btnClose")] private Button btnClose; 
    
    //金币 
    [UIItem("lblGold")] private Text lblGold;

    //下方按钮区域
    [UIItem("Bottom")] private ToggleGroup toggleGroup;
    [UIItem("togSkill")] private Toggle togSkill;
    [UIItem("togSkin")] private Toggle togSkin;
    [UIItem("togShop")] private Toggle togShop;
    [UIItem("togHandBook")] private Toggle togHandBook;
    [UIItem("togOption")] private Toggle togOption;
    [UIItem("picRedPointSkill")] private Image picRedPointSkill;
    [UIItem("picRedPointShop")] private Image picRedPointShop;
    [UIItem("picRedPointHandBook")] private Image picRedPointHandBook;

    [UIItem("picRedPointGift")] private Image picRedPointGift;

    [UIItem("btnGift")] private Button btnGift;
    [UIItem("btnSign")] private Button btnSign;
    [UIItem("BtnGold")] private Button btnGold;
    [UIItem("btnHelp")] private Button btnHelp;

    [UIItem("picBackground")] private Image picBg;

    /// <summary>
    /// Resting scale and alpha read in InitView; the open tween returns to them and the close tween
    /// leaves from them.
    /// </summary>
    private Vector3 originScale;

    private float originAlpha;

    /// <summary>
    /// Must exist on this object: InitView reads its alpha and the alpha tween writes it.
    /// </summary>
    private CanvasGroup _canvasGroup;

    protected UIBase openView; //其他界面的开启(当UIPlayerInfoView关闭时关闭)

    /// <summary>
    /// Set in Open just before the skill toggle is turned on, so the skill view's intro animations
    /// play only on the first skill tab opening after each Open.
    /// </summary>
    private bool isFirstOpenSkill;

    private Tweener _tweenerScale;

    private Tweener _tweenerAlpha;

    protected override void InitView()
    {
        base.InitView();
        originScale = transform.localScale;
        _canvasGroup = GetComponent<CanvasGroup>();
        originAlpha = _canvasGroup.alpha;
        //关闭界面
        GameTool.SetBtnFunc(btnClose,OnBtnCloseClick);
        
        //钱币
        GameManager.Instance.GameData.ActionOnGoldChanged += GameDataOnActionOnGoldChanged;
        // Called once with the current value so the label is filled before any change event
        // arrives.
        GameDataOnActionOnGoldChanged(GameManager.Instance.GameData.Gold);
        
        // Each toggle opens its view when turned on and closes it when turned off, so switching
        // tabs in the group swaps the sub-view.
        togSkill.onValueChanged.AddListener(OnTogSkillChanged);
        togShop.onValueChanged.AddListener(OnTogShopChanged);
        togHandBook.onValueChanged.AddListener(OnTogHandBookChanged);
        togSkin.onValueChanged.AddListener(OnTogSkinChanged);
        togOption.onValueChanged.AddListener(OnTogOptionChanged);
        
        //7日登陆领取奖励和免费礼包
        GameTool.SetBtnFunc(btnGold,OnBtnGoldClick);
        GameTool.SetBtnFunc(btnGift,OnBtnGiftClick);
        GameTool.SetBtnFunc(btnSign,OnBtnSignClick);
        GameTool.SetBtnFunc(btnHelp,OnBtnHelpClick);
        //红点
        var redPointManager = GameManager.Instance.redPointManager;
        redPointManager.ActionOnSkillRedChanged += RedPointManagerOnActionOnSkillRedChanged;
        redPointManager.ActionOnShopRedChanged += RedPointManagerOnActionOnShopRedChanged;
        redPointManager.ActionOnHandBookRedChanged += RedPointManagerOnActionOnHandBookRedChanged;
        redPointManager.ActionOnGiftRedChange += RedPointManagerOnActionOnGiftRedChange;
        //设置初始值
        RedPointManagerOnActionOnSkillRedChanged(redPointManager.SkillHas);
        RedPointManagerOnActionOnShopRedChanged(redPointManager.ShopHas);
        RedPointManagerOnActionOnHandBookRedChanged(redPointManager.HandBookHas);
        RedPointManagerOnActionOnGiftRedChange(redPointManager.GiftHas);
    }

    private void OnBtnHelpClick()
    {
        UIManager.getInstance.Open<UIHelpGamePlay>();
    }

    private void OnBtnGoldClick()
    {
        GameManager.Instance.AdAddGold();
    }

    private void RedPointManagerOnActionOnHandBookRedChanged(bool isHas)
    {
        picRedPointHandBook.gameObject.SetActive(isHas);
    }

    private void RedPointManagerOnActionOnShopRedChanged(bool isHas)
    {
        picRedPointShop.gameObject.SetActive(isHas);
    }

    private void RedPointManagerOnActionOnSkillRedChanged(bool isHas)
    {
        picRedPointSkill.gameObject.SetActive(isHas);
    }

    private void RedPointManagerOnActionOnGiftRedChange(bool isHas)
    {
        picRedPointGift.gameObject.SetActive(isHas);
    }

    private async void OnTogHandBookChanged(bool isSelect)
    {
        if (isSelect)
        {
            picBg.gameObject.SetActive(true);
            // picBg covers the wait while the view loads; afterwards this panel moves to the end
            // of its siblings so it draws over the newly opened view.
            openView = await  UIManager.getInstance.Open<UIHandBookView>();
            picBg.gameObject.SetActive(false);
            transform.SetAsLastSibling();
        }
        else
        {
            UIManager.getInstance.Close<UIHandBookView>();
        }
    }

    private async void OnTogShopChanged(bool isSelect)
    {
        if (isSelect)
        {
            picBg.gameObject.SetActive(true);
            openView = await UIManager.getInstance.Open<UIShopView>();
            picBg.gameObject.SetActive(false);
            transform.SetAsLastSibling();
        }
        else
        {
            UIManager.getInstance.Close<UIShopView>();
        }
    }

    private async void OnTogSkillChanged(bool isSelect)
    {
        if (isSelect)
        {
            picBg.gameObject.SetActive(true);
            // Kept typed as UISkillView so PlayAnimations can be called on it below.
            var skillView = await UIManager.getInstance.Open<UISkillView>();
            openView = skillView;
            picBg.gameObject.SetActive(false);
            transform.SetAsLastSibling();
            if (isFirstOpenSkill)
            {
                isFirstOpenSkill = false;
                skillView.PlayAnimations();
            }
        }
        else
        {
            UIManager.getInstance.Close<UISkillView>();
        }
    }

    private async void OnTogSkinChanged(bool isSelect)
    {
        if (isSelect)
        {
            picBg.gameObject.SetActive(true);
            openView = await UIManager.getInstance.Open<UIActorSkinView>();
            picBg.gameObject.SetActive(false);
            transform.SetAsLastSibling();
        }
        else
        {
            UIManager.getInstance.Close<UIActorSkinView>();
        }
    }

    private async void OnTogOptionChanged(bool isSelect)
    {
        if (isSelect)
        {
            picBg.gameObject.SetActive(true);
            openView = await UIManager.getInstance.Open<UIOptionView>();
            picBg.gameObject.SetActive(false);
            transform.SetAsLastSibling();
        }
        else
        {
            UIManager.getInstance.Close<UIOptionView>();
        }
    }

    private void GameDataOnActionOnGoldChanged(int mGold)
    {
        lblGold.text = mGold.ToString();
    }

    protected override void Open(params object[] values)
    {
        // Saves before pausing, then hides the gameplay view and refreshes the stats from the
        // player actor.
        base.Open(values);
        GameManager.Instance.SaveData();
        UIManager.getInstance.Close<UIGamePlayView>();
        RefreshView();

        //游戏Pause
        GameManager.Instance.IsGamePause = true;

        // Tweens from scaleNew and alphaNew back to the resting values saved in InitView.
        ShowAnimation(scaleNew * Vector3.one, originScale, alphaNew, originAlpha);

        isFirstOpenSkill = true;
        // Assigning isOn raises OnTogSkillChanged only when the toggle was off; the direct call
        // makes sure the skill view opens when it was already on.
        togSkill.isOn = true;
        OnTogSkillChanged(true);
    }

    protected void ShowAnimation(Vector3 startScale, Vector3 endScale, float startAlpha, float endAlpha)
    {
        // Kills any unfinished tween first so a quick open and close do not leave two tweens
        // writing scale and alpha.
        if (_tweenerScale != null)
        {
            _tweenerScale.Kill();
        }
        if (_tweenerAlpha != null)
        {
            _tweenerAlpha.Kill();
        }
        // The getters return the fixed start values, so each tween always begins at startScale and
        // startAlpha rather than at the current state.
        _tweenerScale = DOTween.To(() => startScale, 
            (x) => transform.localScale = x, endScale, scaleTime).SetEase(animationCurve);
        _tweenerAlpha = DOTween.To(() => startAlpha, 
            x => _canvasGroup.alpha = x, endAlpha, scaleTime).SetEase(animationCurve);
    }

    /// <summary>
    /// The time argument is not used; the base close gets scaleTime, matching the length of the
    /// closing tween.
    /// </summary>
    protected override void Close(float time)
    {
        base.Close(scaleTime);
        // Unpauses and plays the open tween in reverse: from the resting scale and alpha out to
        // scaleNew and alphaNew.
        GameManager.Instance.IsGamePause = false;
        ShowAnimation(originScale, scaleNew * Vector3.one, originAlpha, alphaNew);

        GameManager.Instance.SaveData();
    }

    public async void RefreshView()
    {
        // The head sprite is looked up in the UI atlas by the icon name from the actor's template
        // data.
        var atlas = await ResourcesManager.GetSpriteAtlas("UIAtlas");
        picHead.sprite = atlas.GetSprite(GameManager.Instance.Player.Actor.DataTemp.Icon);
        lblLevel.text = string.Format($"等级 {GameManager.Instance.Player.Actor.Level}");
        // The cast makes the division floating point; with CurExp 30 and a LevelUpExp of 120 for
        // the current level the bar fills to 0.25 and the label reads 30 / 120. listActorData
        // needs an entry at index Level.
        picExpSlider.fillAmount = GameManager.Instance.Player.Actor.CurExp /
                                  (float)GameManager.Instance.Player.Actor.DataTemp
                                      .listActorData[GameManager.Instance.Player.Actor.Level].LevelUpExp;
        lblExpValue.text =
            string.Format($"{GameManager.Instance.Player.Actor.CurExp} / {GameManager.Instance.Player.Actor.DataTemp.listActorData[GameManager.Instance.Player.Actor.Level].LevelUpExp}");
    }

    private async void OnBtnCloseClick()
    {
       // Closes this panel, waits until the gameplay view is open, then hides the last sub-view
       // opened from the tabs; the Unity bool test skips a null or destroyed view.
       UIManager.getInstance.Close<UIPlayerInfoView>();
       await UIManager.getInstance.Open<UIGamePlayView>();
       if (openView)
       {
           openView.Show(false);
       }
    }

    private async void OnBtnGiftClick()
    {
        // numGift counts packs claimed: 3 or more shows the limit notice, 0 grants the pack at
        // once, 1 or 2 require a video first.
        var numGift = GameManager.Instance.GameData.GetNumGift();
        if (numGift >= 3)
        {
            PopupBoxManager.Show(new PopupBoxData()
            {
                PopupBoxType = PopupBoxType.Yes,
                title = "提示",
                info = "您今天的礼包次数已用完，请明日再来"
            });
            return;
        }
        // 统计
        SDKManager.LogEvent(PointName.PackageEnter);
        // Logs a successful claim; it runs inside each claim path, not when the popup opens.
        Action giftAction = () => { SDKManager.LogEvent(PointName.PackageSuccess); };
        var atlas = await ResourcesManager.GetSpriteAtlas("UIAtlas");
        if (numGift == 0)
        {
            PopupBoxManager.Show(new PopupBoxData()
            {
                PopupBoxType = PopupBoxType.Yes,
                title = "礼包",
                num = 1000,
                icon = atlas.GetSprite("UI_MR_qiandao_05"),
                info = "一大包钱币",
                btnYesText = "领取",
                btnYesEvent = () =>
                {
                    giftAction();

                    // Each claim adds 1000 gold, increments the claim count and asks the red point
                    // manager to re-evaluate the gift dot.
                    GameManager.Instance.GameData.AddGold(1000);
                    GameManager.Instance.GameData.AddNumGift();
                    GameManager.Instance.redPointManager.TriggerGiftRedPoint();
                }
            });
            return;
        }

        PopupBoxManager.Show(new PopupBoxData()
        {
            PopupBoxType = PopupBoxType.YesOrNo,
            title = "礼包",
            num = 1000,
            icon = atlas.GetSprite("UI_MR_qiandao_05"),
            info = "一大包钱币",
            btnNoText = "不了，谢谢",
            btnYesText = "免费获取",
            btnYesEvent = () =>
            {
                // The reward runs only in the callback passed to ShowVideo, after the video.
                SDKManager.ShowVideo(ADTrigger.Gift, () =>
                {
                    giftAction();
                    GameManager.Instance.GameData.AddGold(1000);
                    GameManager.Instance.GameData.AddNumGift();
                    GameManager.Instance.redPointManager.TriggerGiftRedPoint();
                });
            }
        });
    }

    private async void OnBtnSignClick()
    {
        await UIManager.getInstance.Open<UISevenDayView>();
    }
}
