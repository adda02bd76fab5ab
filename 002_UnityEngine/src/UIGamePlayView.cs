/*
 * This is the in-game HUD. It sends joystick, button and toggle input to an FGroundFitter_Input,
 * and it shows the player's hp, energy and exp, the selected enemy, the boss target and eating
 * progress. InitView subscribes to GameManager, player, actor-manager, task, red-point and gold
 * events once, and later events update the widgets directly. Open redraws everything, tweens the
 * view from scaleNew/alphaNew to its resting scale and alpha, and opens UITaskView; Close reverses
 * the tween. Update redraws the enemy radar each frame from the markers that RefreshMapPlayer
 * builds. The settings panel toggles the SoundManager sound and vibration flags.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using FIMSpace.GroundFitter;
using UnityEngine;
using UnityEngine.U2D;
using UnityEngine.UI;
using Color = UnityEngine.Color;
using Quaternion = UnityEngine.Quaternion;

public class UIGamePlayView : UIBase
{
    #region Field

    [UIItem("JoystickMove")] private VariableJoystick joystickMove;
    [UIItem("JoystickCamera")] private JoystickCamera joystickCamera;


    [UIItem("togRun")] private Toggle togRun;
    [UIItem("togLock")] private Toggle togLock;
    [UIItem("btnJump")] private Button btnJump;

    [UIItem("btnAttack")] private Button btnAttack;
    [UIItem("picHawkeyeSlider")] private Image picHawkeyeSlider;

    [UIItem("btnEat")] private Button btnEat;

    [UIItem("picSpecialAttackSlider")] private Image picSpecialAttackSlider;

    [UIItem("lblEatCount")] private Text lblEatCount;

    [UIItem("picEatSlider")] private Image picEatSlider;


    [UIItem("GroupMap")] private Transform tranGroupMap;
    [UIItem("GroupMapPlayers")] private Transform tranGroupMapPlayers;
    [UIItem("picMapPlayer")] private Transform tranMapPlayer;
    [UIItem("picMapLook")] private Transform tranMapLook;
    [UIItem("picMapBackground")] private Button btnMap;


    [UIItem("GroupBlood")] private RectTransform groupBlood;
    [UIItem("picHead")] private Image picHead;
    [UIItem("lblName")] private Text lblName;
    [UIItem("lblLevel")] private Text lblLevel;
    [UIItem("picHpSlider")] private Image picHp;
    [UIItem("picEnergySlider")] private Image picEnergy;
    [UIItem("lblHp")] private Text lblHp;
    [UIItem("lblEnergy")] private Text lblEnergy;
    [UIItem("picExpSlider")] private Image picExp;

    [UIItem("GroupTarget")] private Transform groupTarget;
    [UIItem("picTargetHead")] private Image picTargetHead;
    [UIItem("picTargetHpSlider")] private Image picTargetHp;
    [UIItem("lblTargetHp")] private Text lblTargetHp;
    [UIItem("lblTargetLevel")] private Text lblTargetLevel;

    [UIItem("GroupTargetBOSS")] private Transform groupTargetBOSS;
    [UIItem("picTargetHeadBOSS")] private Image picTargetHeadBOSS;
    [UIItem("picTargetHpSliderBOSS")] private Image picTargetHpBOSS;
    [UIItem("lblTargetHpBOSS")] private Text lblTargetHpBOSS;
    [UIItem("lblTargetNameBOSS")] private Text lblTargetNameBOSS;
    [UIItem("lblTargetLevelBOSS")] private Text lblTargetLevelBOSS;

    [UIItem("picPlayerHeadBg")] private Button btnPlayerInfo;

    [UIItem("GroupSetting")] private DOTweenAnimation groupSetting;
    [UIItem("btnSound")] private Button btnSound;
    [UIItem("btnVibration")] private Button btnVibration;
    [UIItem("btnSetting")] private Button btnSetting;

    [UIItem("picRecoveryMask")] private Image picRecoveryMask;

    [UIItem("GroupExp")] private Transform GroupExp;
    [UIItem("GroupEnergy")] private Transform GroupEnergy;
    [UIItem("GroupHitEffect")] private Transform GroupHitEffect;
    private DOTweenAnimation[] hiteffect;

    [UIItem("GroupLevelUp")] private Transform GroupLevelUp;

    [UIItem("picRedPoint")] private Image picRedPoint;

    [UIItem("LblGold")] private Text lblGold;
    [UIItem("BtnGold")] private Button btnGold;


    /// <summary>
    /// Assigned from outside through the Input property. While it is unset, the run, joystick, eat,
    /// attack and jump handlers do nothing, because each one checks it first.
    /// </summary>
    private FGroundFitter_Input _input;

    public FGroundFitter_Input Input
    {
        get => _input;
        set => _input = value;
    }

    public VariableJoystick JoystickMove
    {
        get => joystickMove;
        protected set => joystickMove = value;
    }

    public JoystickCamera JoystickCamera
    {
        get => joystickCamera;
        protected set => joystickCamera = value;
    }

    /// <summary>
    /// Holds the five skill slots. InitView fills it so that the list index equals the slot number,
    /// and Open refreshes every slot.
    /// </summary>
    private List<UIBtnSkillSlot> listBtnSkill = new List<UIBtnSkillSlot>();
    /// <summary>
    /// In both arrays, index 0 is the child image named "on" and index 1 is the one named "off".
    /// The handlers keep exactly one of the pair visible, matching the SoundManager flag.
    /// </summary>
    private Image[] objVibration = new Image[2];
    private Image[] objSound = new Image[2];
    /// <summary>
    /// The list returned by ActorManager.ListActor, read once in InitView and never fetched again.
    /// RefreshMapPlayer and Update both index into it.
    /// </summary>
    private List<ActorComponent> listActor;
    /// <summary>
    /// originScale and originAlpha are captured in InitView before any tween runs. They are the
    /// resting values that Open tweens towards and Close tweens away from.
    /// </summary>
    private Vector3 originScale;
    private float originAlpha;
    private CanvasGroup _canvasGroup;
    #endregion

    #region MedthodOverride

    /// <summary>
    /// The canvas group is used without a null check, so the view needs a CanvasGroup on the same
    /// object.
    /// </summary>
    protected override void InitView()
    {
        base.InitView();
        originScale = transform.localScale;
        _canvasGroup = GetComponent<CanvasGroup>();
        originAlpha = _canvasGroup.alpha;
        joystickMove.ActionOnValueChanged += JoystickMoveOnActionOnValueChanged;
        listActor = SingletonMono<GameManager>.Instance.ActorManager.ListActor;
        SingletonMono<GameManager>.Instance.ActorManager.ActionOnListActorNumChanged += ActorManagerOnActionOnListActorNumChanged;
        SingletonMono<GameManager>.Instance.GameTaskManager.ActionOnTaskValueChanged += GameTaskManagerOnActionOnTaskValueChanged;
        SingletonMono<GameManager>.Instance.GameTaskManager.ActionOnTaskChanged += GameTaskManagerOnActionOnTaskChanged;
        // Builds the radar markers for the actors that exist before any count-change event
        // arrives.
        RefreshMapPlayer();
        togRun.onValueChanged.AddListener(OnTogRunValueChanged);
        togLock.onValueChanged.AddListener(OnTogLockValueChanged);
        // Applies the toggles' starting states straight away. The run toggle only reaches Input if
        // it is already set; the lock toggle always reaches GameManager.
        OnTogRunValueChanged(togRun.isOn);
        OnTogLockValueChanged(togLock.isOn);
        btnJump.onClick.AddListener(OnBtnJumpClick);
        btnAttack.onClick.AddListener(OnBtnActtackClick);
        btnEat.onClick.AddListener(OnBtnEatClick);
        GameTool.SetBtnFunc(btnMap, OnBtnMapClick);
        GameTool.SetBtnFunc(btnPlayerInfo, OnBtnPlayerInfoClick);
        GameTool.SetBtnFunc(btnSetting, OnBtnSettingClick);
        GameTool.SetBtnFunc(btnVibration, OnBtnVibrationClick);
        GameTool.SetBtnFunc(btnSound, OnBtnSoundClick);
        // Collects the DOTweenAnimation components under GroupHitEffect. The group itself starts
        // hidden and is only shown by RefreshHp.
        hiteffect = GroupHitEffect.GetComponentsInChildren<DOTweenAnimation>(); 
        GameTool.SetBtnFunc(btnGold,OnBtnGoldClick);

        GroupHitEffect.gameObject.SetActive(false);

        GroupLevelUp.gameObject.SetActive(false);
        groupTargetBOSS.gameObject.SetActive(false);
        // Looks up children named btnSkillSlot0 to btnSkillSlot4 and calls Init on each with its
        // own index.
        for (var i = 0; i < 5; i++)
        {
            listBtnSkill.Add(GetChildElement<UIBtnSkillSlot>($"btnSkillSlot{i}"));
            listBtnSkill[i].Init(i);
        }

        objVibration[0] = btnVibration.transform.Find("on").GetComponent<Image>();
        objVibration[1] = btnVibration.transform.Find("off").GetComponent<Image>();
        objSound[0] = btnSound.transform.Find("on").GetComponent<Image>();
        objSound[1] = btnSound.transform.Find("off").GetComponent<Image>();
        SingletonMono<GameManager>.Instance.Player.ActionOnLevelUpEvent += PlayerOnActionOnLevelUpEvent;
        SingletonMono<GameManager>.Instance.Player.ActionOnHpChangeEvent += PlayerOnActionOnHpChangeEvent;
        SingletonMono<GameManager>.Instance.Player.ActionOnEnergyChangeEvent += PlayerOnActionOnEnergyChangeEvent;
        SingletonMono<GameManager>.Instance.Player.ActionOnExpChangeEvent += PlayerOnActionOnExpChangeEvent;
        SingletonMono<GameManager>.Instance.ActionOnSelectEnemyChanged += InstanceOnActionOnSelectEnemyChanged;
        SingletonMono<GameManager>.Instance.ActionOnEnterBossAreaChanged += InstanceOnActionOnEnterBossAreaChanged;
        SingletonMono<GameManager>.Instance.ActionOnEatSelectEnemyChanged += InstanceOnActionOnEatSelectEnemyChanged;
        SingletonMono<GameManager>.Instance.ActorManager.ActionOnActorDie += ActorManagerOnActionOnActorDie;
        SingletonMono<GameManager>.Instance.ActionOnTipEvent += InstanceOnActionOnTipEvent;
        SingletonMono<GameManager>.Instance.ActionOnBreakEat += InstanceOnActionOnBreakEat;
        SingletonMono<GameManager>.Instance.Player.ActionOnAttributeChangeEvent += PlayerOnActionOnAttributeChangeEvent;
        SingletonMono<GameManager>.Instance.redPointManager.ActionOnHasRedChanged += RedPointManagerOnActionOnHasRedChanged;
        // Calling the red-point and gold handlers once shows the current state, since the events
        // only report later changes.
        RedPointManagerOnActionOnHasRedChanged(SingletonMono<GameManager>.Instance.redPointManager.HasRedPoint);
        SingletonMono<GameManager>.Instance.GameData.ActionOnGoldChanged += GameDataOnActionOnGoldChanged;
        GameDataOnActionOnGoldChanged(SingletonMono<GameManager>.Instance.GameData.Gold);
    }

    private void OnBtnGoldClick()
    {
        SingletonMono<GameManager>.Instance.AdAddGold();
    }

    private void GameDataOnActionOnGoldChanged(int num)
    {
        lblGold.text =num.ToString();
    }

    private void RedPointManagerOnActionOnHasRedChanged(bool isHas)
    {
        picRedPoint.gameObject.SetActive(isHas);
    }

    protected override void OnActive()
    {
        base.OnActive();
    }

    protected override void OnDisActive()
    {
        base.OnDisActive();
    }

    /// <summary>
    /// The selection handlers are called with the current enemies so the target panel and the eat
    /// button match selections made while the view was closed.
    /// </summary>
    protected override void Open(params object[] values)
    {
        base.Open(values);
        RefreshView();
        InstanceOnActionOnSelectEnemyChanged(SingletonMono<GameManager>.Instance.NowSelectEnemy);
        InstanceOnActionOnEatSelectEnemyChanged(SingletonMono<GameManager>.Instance.NowEatSelectEnemy);
        // The task view opens only when a GameTaskManager exists. Close closes it without that
        // check.
        if (SingletonMono<GameManager>.Instance.GameTaskManager != null)
        {
            SingleBase<UIManager>.getInstance.Open<UITaskView>();
        }

        foreach (var item in listBtnSkill)
        {
            item.RefreshUI();
        }

        // Starts from scaleNew times Vector3.one and from alphaNew. With scaleNew 2, the view
        // appears at double size and shrinks to originScale over scaleTime seconds while fading to
        // originAlpha.
        ShowAnimation(scaleNew * Vector3.one, originScale, alphaNew, originAlpha);
        SingletonMono<GameManager>.Instance.redPointManager.TriggerGiftRedPoint();
    }

    /// <summary>
    /// Both tweens read their start value from the arguments, not from the transform or canvas
    /// group. A tween started while another is still running therefore jumps to the new start
    /// value. Both use scaleTime and animationCurve, so scale and alpha finish together.
    /// </summary>
    protected void ShowAnimation(Vector3 startScale, Vector3 endScale, float startAlpha, float endAlpha)
    {
        DOTween.To(() => startScale, x => { transform.localScale = x; }, endScale, scaleTime).SetEase(animationCurve);
        DOTween.To(() => startAlpha, x => { _canvasGroup.alpha = x; }, endAlpha, scaleTime).SetEase(animationCurve);
    }

    protected override void Close(float time)
    {
        // The time argument is ignored: base.Close always receives scaleTime. So Close(0) from the
        // map button still waits for the full tween.
        base.Close(scaleTime);
        ShowAnimation(originScale, scaleNew * Vector3.one, originAlpha, alphaNew);
        SingleBase<UIManager>.getInstance.Close<UITaskView>();
    }

    #endregion

    /// <summary>
    /// scaleTime is the length in seconds of the open and close tweens. scaleNew is the uniform
    /// scale of the hidden state.
    /// </summary>
    public float scaleTime = 1;

    public float scaleNew = 2;

    #region Refresh

    /// <summary>
    /// Loads the UI atlas and then fills the player panel. Exp fill is CurExp divided by LevelUpExp
    /// of listActorData at index Level; for example, 30 exp against a LevelUpExp of 120 gives 0.25.
    /// Because the method is async void, widgets update only after the atlas is ready, and callers
    /// do not wait for it.
    /// </summary>
    public async void RefreshView()
    {
        var atlasUI = await ResourcesManager.GetSpriteAtlas("UIAtlas");
        picHead.sprite = atlasUI.GetSprite(SingletonMono<GameManager>.Instance.Player.Actor.DataTemp.Icon);
        lblName.text = SingletonMono<GameManager>.Instance.Player.Actor.DataTemp.Name;
        lblLevel.text = string.Format("{0}", SingletonMono<GameManager>.Instance.Player.Actor.Level);
        RefreshHp(SingletonMono<GameManager>.Instance.Player.Actor.CurHp,
            SingletonMono<GameManager>.Instance.Player.Actor.MaxHp);
        RefreshEnergy(SingletonMono<GameManager>.Instance.Player.Actor.CurEnergy,
            SingletonMono<GameManager>.Instance.Player.Actor.MaxEnergy);
        picExp.fillAmount = (float)SingletonMono<GameManager>.Instance.Player.Actor.CurExp /
                            SingletonMono<GameManager>.Instance.Player.Actor.DataTemp
                                .listActorData[
                                    SingletonMono<GameManager>.Instance.Player.Actor.Level]
                                .LevelUpExp;
    }

    /// <summary>
    /// Draws the normal target panel. Hp fill is CurHp over MaxHp as a float, so 45 of 180 gives
    /// 0.25 and the label "45/180". This runs even when the panel is hidden.
    /// </summary>
    private async void RefreshTarger(Actor target)
    {
        var atlasUI = await ResourcesManager.GetSpriteAtlas("UIAtlas");
        picTargetHead.sprite = atlasUI.GetSprite(target.DataTemp.Icon);
        picTargetHp.fillAmount = (float)target.CurHp / target.MaxHp;
        lblTargetHp.text = string.Format("{0}/{1}", target.CurHp, target.MaxHp);
        lblTargetLevel.text = string.Format("{0}", target.Level);
    }

    /// <summary>
    /// Same as RefreshTarger, but for the boss panel, which also shows the name.
    /// </summary>
    private async void RefreshTargerBOSS(Actor target)
    {
        var atlasUI = await ResourcesManager.GetSpriteAtlas("UIAtlas");
        picTargetHeadBOSS.sprite = atlasUI.GetSprite(target.DataTemp.Icon);
        picTargetHpBOSS.fillAmount = (float)target.CurHp / target.MaxHp;
        lblTargetHpBOSS.text = string.Format("{0}/{1}", target.CurHp, target.MaxHp);
        lblTargetLevelBOSS.text = string.Format("{0}", target.Level);
        lblTargetNameBOSS.text = target.DataTemp.Name;
    }

    /// <summary>
    /// The label and fill use the arguments, but the low-hp check reads the player actor directly.
    /// The hit effect shows at or below 30 percent of MaxHp. With MaxHp 200 the threshold is 60: hp
    /// 60 shows it and hp 61 hides it. The activeSelf checks call SetActive only when the state
    /// actually flips.
    /// </summary>
    private void RefreshHp(int hp, int maxHp)
    {
        lblHp.text = string.Format("{0}/{1}", hp, maxHp);
        picHp.fillAmount = (float)hp / maxHp;
        if (SingletonMono<GameManager>.Instance.Player.Actor.CurHp <=
            SingletonMono<GameManager>.Instance.Player.Actor.MaxHp * 0.3f)
        {
            if (!GroupHitEffect.gameObject.activeSelf)
            {
                GroupHitEffect.gameObject.SetActive(true);
            }
        }
        else
        {
            if (GroupHitEffect.gameObject.activeSelf)
            {
                GroupHitEffect.gameObject.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Energy fill uses float division, so 0 of 100 gives 0 and 100 of 100 gives 1.
    /// </summary>
    private void RefreshEnergy(int energy, int maxEnergy)
    {
        lblEnergy.text = string.Format("{0}/{1}", energy, maxEnergy);
        picEnergy.fillAmount = (float)energy / maxEnergy;
    }

    #endregion

    #region Event

    /// <summary>
    /// Only hides the boss panel when the dying actor is the tracked boss. The normal target panel
    /// is left to the selection event.
    /// </summary>
    private void ActorManagerOnActionOnActorDie(ActorComponent obj)
    {
        if (obj == selectBoss)
        {
            groupTargetBOSS.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// selectBoss is set only when none is tracked, and cleared only when null arrives. The hit
    /// subscription is added and removed in step with those two transitions.
    /// </summary>
    private void InstanceOnActionOnEnterBossAreaChanged(ActorComponent obj)
    {
        if (selectBoss == null && obj != null)
        {
            selectBoss = obj;
            selectBoss.ActionOnHitEvent += SelectBossOnActionOnHitEvent;
        }
        else if (obj == null && selectBoss != null)
        {
            selectBoss.ActionOnHitEvent -= SelectBossOnActionOnHitEvent;
            selectBoss = obj;
        }

        // The panel is hidden first and then shown only for a living actor whose template Type is
        // EnemyType.BOSS. Any non-null actor is still passed to RefreshTargerBOSS.
        groupTargetBOSS.gameObject.SetActive(false);
        if (obj != null && obj.Actor.DataTemp.Type == (int)EnemyType.BOSS && !obj.Actor.IsDie)
        {
            groupTargetBOSS.gameObject.SetActive(true);
        }

        if (obj != null)
        {
            RefreshTargerBOSS(obj.Actor);
        }
    }

    /// <summary>
    /// Switching straight from one enemy to another moves the hit handler to the new one.
    /// </summary>
    private void InstanceOnActionOnSelectEnemyChanged(ActorComponent obj)
    {
        if (obj != null && selectEnemy != obj)
        {
            if (selectEnemy != null) selectEnemy.ActionOnHitEvent -= SelectEnemyOnActionOnHitEvent;
            selectEnemy = obj;
            selectEnemy.ActionOnHitEvent += SelectEnemyOnActionOnHitEvent;
        }
        else if (obj == null && selectEnemy != null)
        {
            selectEnemy.ActionOnHitEvent -= SelectEnemyOnActionOnHitEvent;
            selectEnemy = obj;
        }

        // The panel is shown only for EnemyType.Normal targets. Other types leave it hidden, but
        // RefreshTarger still writes their data into it.
        groupTarget.gameObject.SetActive(false);
        if (obj != null && obj.Actor.DataTemp.Type == (int)EnemyType.Normal)
        {
            groupTarget.gameObject.SetActive(true);
        }

        if (obj != null)
        {
            RefreshTarger(obj.Actor);
        }
    }

    private void InstanceOnActionOnEatSelectEnemyChanged(ActorComponent obj)
    {
        // Follows the same null-to-actor and actor-to-null pattern as the boss tracking, here for
        // the eat-count subscription.
        if (eatSelectEnemy == null && obj != null)
        {
            eatSelectEnemy = obj;
            eatSelectEnemy.ActionOnEatCountChangeEvent += EatSelectEnemyOnActionOnEatCountChangeEvent;
        }
        else if (obj == null && eatSelectEnemy != null)
        {
            eatSelectEnemy.ActionOnEatCountChangeEvent -= EatSelectEnemyOnActionOnEatCountChangeEvent;
            eatSelectEnemy = obj;
        }

        // The eat button is visible only while there is an eat target. The count handler is called
        // directly so the label and bar match the new target; with null it returns at once.
        btnEat.gameObject.SetActive(obj != null);
        EatSelectEnemyOnActionOnEatCountChangeEvent(obj);
    }

    /// <summary>
    /// Runs on each eat-count change and on a broken eat. It re-enables the button that
    /// OnBtnEatClick disabled, shows EatCount over EatTotal for the actor's current level (for
    /// example "2/5"), and empties the progress bar.
    /// </summary>
    private void EatSelectEnemyOnActionOnEatCountChangeEvent(ActorComponent obj)
    {
        if (obj == null)
        {
            return;
        }

        btnEat.interactable = true;
        lblEatCount.text = string.Format("{0}/{1}", obj.Actor.EatCount,
            obj.Actor.DataTemp.listActorData[obj.Actor.Level].EatTotal);
        picEatSlider.fillAmount = 0;
    }

    /// <summary>
    /// An interrupted eat sends no count change, so this reuses the count handler to re-enable the
    /// button and reset the bar for the current eat target.
    /// </summary>
    private void InstanceOnActionOnBreakEat()
    {
        EatSelectEnemyOnActionOnEatCountChangeEvent(SingletonMono<GameManager>.Instance.NowEatSelectEnemy);
    }

    /// <summary>
    /// Only the hp fill and label change on a hit. Head, level and panel visibility keep the values
    /// from the last selection.
    /// </summary>
    private void SelectEnemyOnActionOnHitEvent(ActorComponent obj)
    {
        picTargetHp.fillAmount = (float)obj.Actor.CurHp / obj.Actor.MaxHp;
        lblTargetHp.text = string.Format("{0}/{1}", obj.Actor.CurHp, obj.Actor.MaxHp);
    }

    private void SelectBossOnActionOnHitEvent(ActorComponent obj)
    {
        picTargetHpBOSS.fillAmount = (float)obj.Actor.CurHp / obj.Actor.MaxHp;
        lblTargetHpBOSS.text = string.Format("{0}/{1}", obj.Actor.CurHp, obj.Actor.MaxHp);
    }

    /// <summary>
    /// Level, exp threshold and maxima all change on a level-up, so the whole player panel is
    /// redrawn. GroupLevelUp is shown here and is not hidden anywhere in this class.
    /// </summary>
    private void PlayerOnActionOnLevelUpEvent(int obj)
    {
        RefreshView();
        GroupLevelUp.gameObject.SetActive(true);
    }

    /// <summary>
    /// The event argument is ignored. Fill is recomputed from the actor's CurExp and the LevelUpExp
    /// for its current level, the same way as in RefreshView.
    /// </summary>
    private void PlayerOnActionOnExpChangeEvent(int obj)
    {
        picExp.fillAmount = (float)SingletonMono<GameManager>.Instance.Player.Actor.CurExp /
                            SingletonMono<GameManager>.Instance.Player.Actor.DataTemp
                                .listActorData[
                                    SingletonMono<GameManager>.Instance
                                        .Player.Actor.Level].LevelUpExp;
    }

    private void PlayerOnActionOnEnergyChangeEvent(int obj)
    {
        RefreshEnergy(SingletonMono<GameManager>.Instance.Player.Actor.CurEnergy,
            SingletonMono<GameManager>.Instance.Player.Actor.MaxEnergy);
    }

    private void PlayerOnActionOnHpChangeEvent(int obj)
    {
        RefreshHp(SingletonMono<GameManager>.Instance.Player.Actor.CurHp,
            SingletonMono<GameManager>.Instance.Player.Actor.MaxHp);
    }

    /// <summary>
    /// Does nothing in the scene named "Home". Elsewhere it closes the HUD, calls
    /// SDKManager.ShowVideo with the map trigger, and opens the map view.
    /// </summary>
    private void OnBtnMapClick()
    {
        if (UnityEngine.SceneManagement.SceneManager.GetActiveScene().name == "Home")
        {
            return;
        }

        Close(0);
        SDKManager.ShowVideo(ADTrigger.ClickMap);
        SingleBase<UIManager>.getInstance.Open<UIMapView>();
    }

    private void OnTogLockValueChanged(bool isLock)
    {
        SingletonMono<GameManager>.Instance.LockCameraLook(isLock);
    }

    /// <summary>
    /// Both actor-count changes and task changes rebuild the radar. Task changes matter because
    /// they change which enemies Update draws with the task icon.
    /// </summary>
    private void ActorManagerOnActionOnListActorNumChanged()
    {
        RefreshMapPlayer();
    }

    private void GameTaskManagerOnActionOnTaskValueChanged(int arg1, int arg2)
    {
        RefreshMapPlayer();
    }

    private void GameTaskManagerOnActionOnTaskChanged()
    {
        RefreshMapPlayer();
    }

    /// <summary>
    /// A value of 0 shows nothing. Energy and exp tips appear only for positive values and sit at
    /// the player's screen position. Hp tips show both gains and losses at the given actor's
    /// position. A negative value already carries its minus sign, so -15 becomes "-15" followed by
    /// the label text, with no added prefix.
    /// </summary>
    private async void InstanceOnActionOnTipEvent(ActorComponent actor, TipType tipType, int value)
    {
        if (value == 0)
        {
            return;
        }

        switch (tipType)
        {
            case TipType.Energy:
            {
                if (value > 0)
                {
                    // The pooled label is spawned at zero under its group and then moved to the
                    // player's world position, converted with WorldToUI.
                    var lblEnergyText =
                        await PoolManager.Spawn<lblTextTweenTool>("lblEnergyText", "Prefabs/UI/Item/", Vector3.zero,
                            GroupEnergy);
                    lblEnergyText.transform.position = SingletonMono<GameManager>.Instance.Player.transform.position
                        .WorldToUI();
                    lblEnergyText.Play($"+{value} 精力");
                }
            }
                break;
            case TipType.Exp:
            {
                if (value > 0)
                {
                    var lblExpText = await PoolManager.Spawn<lblTextTweenTool>("lblExpText", "Prefabs/UI/Item/",
                        Vector3.zero, GroupExp);
                    lblExpText.transform.position =
                        SingletonMono<GameManager>.Instance.Player.transform.position.WorldToUI();
                    lblExpText.Play($"+{value} 经验");
                }
            }
                break;
            case TipType.Hp:
            {
                if (value > 0)
                {
                    var lblBloodAddText = await PoolManager.Spawn<lblTextTweenTool>("lblBloodAddText",
                        "Prefabs/UI/Item/",
                        Vector3.zero, groupBlood);
                    lblBloodAddText.transform.position = actor.transform.position.WorldToUI();
                    lblBloodAddText.Play($"+{value} 生命");
                }
                else
                {
                    var lblBloodReduceText = await PoolManager.Spawn<lblTextTweenTool>("lblBloodReduceText",
                        "Prefabs/UI/Item/",
                        Vector3.zero, groupBlood);
                    lblBloodReduceText.transform.position = actor.transform.position.WorldToUI();
                    lblBloodReduceText.Play($"{value} 生命", 1);
                }
            }
                break;
        }
    }

    /// <summary>
    /// Only MaxHp and MaxEnergy changes redraw anything here. Every other attribute type is
    /// ignored.
    /// </summary>
    private void PlayerOnActionOnAttributeChangeEvent(AttributeType obj)
    {
        switch (obj)
        {
            case AttributeType.MaxHp:
                RefreshHp(SingletonMono<GameManager>.Instance.Player.Actor.CurHp,
                    SingletonMono<GameManager>.Instance.Player.Actor.MaxHp);
                break;
            case AttributeType.MaxEnergy:
                RefreshEnergy(SingletonMono<GameManager>.Instance.Player.Actor.CurEnergy,
                    SingletonMono<GameManager>.Instance.Player.Actor.MaxEnergy);
                break;
        }
    }

    #endregion

    #region 按钮方法

    private void OnBtnPlayerInfoClick()
    {
        SDKManager.ShowVideo(ADTrigger.ClickPlayerHead);
        SingleBase<UIManager>.getInstance.Open<UIPlayerInfoView>();
    }

    /// <summary>
    /// Normalizing keeps only the direction, so a half-pushed stick drives the same direction as a
    /// full push. A zero vector stays zero.
    /// </summary>
    private void JoystickMoveOnActionOnValueChanged(Vector2 v)
    {
        if (Input)
        {
            Input.joystickDir = v.normalized;
        }
    }


    /// <summary>
    /// The button is disabled only if Input.Eat accepts the request. The count handler re-enables
    /// it on the next count change or on a broken eat.
    /// </summary>
    private void OnBtnEatClick()
    {
        if (Input)
        {
            if (Input.Eat(eatSelectEnemy, OnEatCallBack))
            {
                btnEat.interactable = false;
            }
        }
    }

    /// <summary>
    /// Only the Eating state moves the bar; other states leave it for the count handler to reset.
    /// </summary>
    private void OnEatCallBack(EatingState eatingState, float p)
    {
        if (eatingState == EatingState.Eating)
        {
            picEatSlider.fillAmount = p;
        }
    }

    /// <summary>
    /// The attack effect spawns at the button's position under UIRoot, after Attack is called, and
    /// only while Input is set.
    /// </summary>
    private async void OnBtnActtackClick()
    {
        if (Input)
        {
            Input.Attack();
            await PoolManager.Spawn<RectTransform>("Jineng_zhu", "Effect/",
                btnAttack.transform.position, SingleBase<UIManager>.getInstance.UIRoot);
        }
    }

    private void OnBtnJumpClick()
    {
        if (Input)
        {
            Input.Jump();
        }
    }

    /// <summary>
    /// Forwards the toggle state as the sprint flag. SetRunTog reaches this handler through the
    /// toggle's listener.
    /// </summary>
    private void OnTogRunValueChanged(bool isChanged)
    {
        if (Input)
        {
            Input.SetSprint(isChanged);
        }
    }

    #endregion
    
    /// <summary>
    /// alphaNew is the canvas alpha of the hidden state, the opposite end from originAlpha.
    /// animationCurve sets the easing of both tweens.
    /// </summary>
    public float alphaNew;
    public AnimationCurve animationCurve;
    #region Map

    /// <summary>
    /// Radar markers in the order they were spawned. Marker k belongs to the k-th enemy in
    /// listActor.
    /// </summary>
    private List<Image> listPicEnemy = new List<Image>();
    /// <summary>
    /// These three fields hold the actors whose events this view is currently subscribed to. The
    /// handlers compare against them to decide when to subscribe or unsubscribe.
    /// </summary>
    private ActorComponent selectBoss;
    private ActorComponent selectEnemy;
    private ActorComponent eatSelectEnemy;

    /// <summary>
    /// posScal converts world units to radar units. An enemy 4 units along x and 2 along z from the
    /// player lands at local (20, 10, 1) with the default 5.
    /// </summary>
    public float posScal = 5;

    /// <summary>
    /// These fields are scratch values, overwritten on every Update pass and while markers are
    /// rebuilt.
    /// </summary>
    private int countActor;
    private int countRefreshMap;
    private ActorComponent tempActor;
    private Vector3 tempPos;
    private Vector3 playerPos;
    private Vector3 cameraRota;
    private Vector3 playerRota;
    private int indexEnemy;
    /// <summary>
    /// Loaded by the first RefreshMapPlayer and then kept. Until it is loaded, Update positions
    /// markers but leaves their sprite and color unchanged.
    /// </summary>
    private SpriteAtlas atlasUI;

    /// <summary>
    /// Rebuilds the radar markers from scratch: returns every pooled marker, then spawns one per
    /// enemy in listActor. Runs on every actor count or task change. Because it awaits the atlas
    /// and each spawn, Update can run while the list is only partly filled; Update copes by
    /// stopping at listPicEnemy.Count. A rebuild started later ends an earlier one at its next await.
    /// </summary>
    private async void RefreshMapPlayer()
    {
        int refresh = ++countRefreshMap;
        foreach (Image target in listPicEnemy)
        {
            PoolManager.Despawn(target.gameObject);
        }

        listPicEnemy.Clear();
        // Loops through the number of actors present when the rebuild started, even though it
        // awaits between spawns.
        countActor = listActor.Count;
        if (atlasUI == null)
        {
            atlasUI = await ResourcesManager.GetSpriteAtlas("UIAtlas");
            if (refresh != countRefreshMap)
                return;
        }

        for (int i = 0; i < countActor; i++)
        {
            tempActor = listActor[i];
            if (tempActor.ActorType == ActorType.Enemy)
            {
                var picEnemy = await PoolManager.Spawn<Image>("picEnemy", "Prefabs/UI/Item/",
                    Vector3.zero, tranGroupMapPlayers);
                if (refresh != countRefreshMap)
                {
                    // A marker spawned after a newer rebuild has begun goes back to the pool, so
                    // it is not left under the radar with no owner.
                    PoolManager.Despawn(picEnemy.gameObject);
                    return;
                }
                listPicEnemy.Add(picEnemy);
                // Scale is forced to one whatever state the pooled marker arrives in.
                picEnemy.transform.localScale = Vector3.one;
            }
        }
    }

    /// <summary>
    /// Walks listActor and gives the next marker to each enemy, stopping when the markers run out.
    /// Position uses only the x and z offsets from the player, so height is ignored. Task actors
    /// get the white task icon; other enemies get the radar sprite tinted by the hex color. Both
    /// arrows rotate by the negative yaw, so a yaw of 90 becomes a z rotation of -90.
    /// </summary>
    protected override void Update()
    {
        base.Update();
        countActor = listActor.Count;
        playerPos = SingletonMono<GameManager>.Instance.Player.transform.position;
        cameraRota = SingletonMono<GameManager>.Instance.mainCamera.transform.eulerAngles;
        playerRota = SingletonMono<GameManager>.Instance.Player.transform.eulerAngles;
        indexEnemy = 0;
        for (int i = 0; i < countActor; i++)
        {
            tempActor = listActor[i];
            if (tempActor.ActorType == ActorType.Enemy && indexEnemy < listPicEnemy.Count)
            {
                tempPos = tempActor.transform.position - playerPos;
                Image target = listPicEnemy[indexEnemy];
                target.transform.localPosition = new Vector3(tempPos.x * posScal, tempPos.z * posScal, 1);
                indexEnemy++;
                if (atlasUI != null)
                {
                    if (SingletonMono<GameManager>.Instance.GameTaskManager.IsTaskActor(tempActor.Actor.DataTemp.ID))
                    {
                        target.color = Color.white;
                        target.sprite = atlasUI.GetSprite("UI_TaskIcon");
                    }
                    else
                    {
                        target.color = GameTool.HexToColor("92CB3EFF");
                        target.sprite = atlasUI.GetSprite("UI_ZJM_leida_05");
                    }
                    
                }
               
            }
        }

        tranMapPlayer.rotation = Quaternion.Euler(new Vector3(0, 0, -playerRota.y));
        tranMapLook.rotation = Quaternion.Euler(new Vector3(0, 0, -cameraRota.y));
    }

    #endregion

    #region 设置

    private bool settingActive;

    /// <summary>
    /// Opening activates the panel, plays its tween forward and syncs the on/off icons with
    /// SoundManager. Closing only plays the tween backwards, so the panel object itself stays
    /// active.
    /// </summary>
    public bool SettingActive
    {
        get => settingActive;
        private set
        {
            settingActive = value;
            if (value)
            {
                groupSetting.gameObject.SetActive(true);
                groupSetting.DOPlayForward();
                objVibration[0].gameObject.SetActive(SingleBase<SoundManager>.getInstance.IsVibrate);
                objVibration[1].gameObject.SetActive(!SingleBase<SoundManager>.getInstance.IsVibrate);
                objSound[0].gameObject.SetActive(SingleBase<SoundManager>.getInstance.IsSound);
                objSound[1].gameObject.SetActive(!SingleBase<SoundManager>.getInstance.IsSound);
            }
            else if (!value)
            {
                groupSetting.DOPlayBackwards();
            }
        }
    }

    private void OnBtnSettingClick()
    {
        SettingActive = !SettingActive;
    }

    /// <summary>
    /// Flips the SoundManager flag and then reads it back to choose the visible icon, so the icon
    /// always follows the stored value.
    /// </summary>
    private void OnBtnSoundClick()
    {
        SingleBase<SoundManager>.getInstance.IsSound = !SingleBase<SoundManager>.getInstance.IsSound;
        objSound[0].gameObject.SetActive(SingleBase<SoundManager>.getInstance.IsSound);
        objSound[1].gameObject.SetActive(!SingleBase<SoundManager>.getInstance.IsSound);
    }

    /// <summary>
    /// Same as the sound toggle, but for the vibration flag and its icons.
    /// </summary>
    private void OnBtnVibrationClick()
    {
        SingleBase<SoundManager>.getInstance.IsVibrate = !SingleBase<SoundManager>.getInstance.IsVibrate;
        objVibration[0].gameObject.SetActive(SingleBase<SoundManager>.getInstance.IsVibrate);
        objVibration[1].gameObject.SetActive(!SingleBase<SoundManager>.getInstance.IsVibrate);
    }


    #endregion

    /// <summary>
    /// Setting isOn to false raises the toggle's onValueChanged when it was on, which turns sprint
    /// off through OnTogRunValueChanged.
    /// </summary>
    public void SetRunTog()
    {
        togRun.isOn = false;
    }
}
