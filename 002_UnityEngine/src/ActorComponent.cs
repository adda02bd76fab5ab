/*
 * Drives one pooled creature, player or enemy, on top of its data-side Actor. Init creates or
 * refreshes the Actor, loads an enemy's behavior tree, places the body on the ground, spawns a
 * shadow and subscribes to the Actor's events, most of which are relayed as this component's own
 * events. On death the component moves to ActorManager's dead list and swaps those subscriptions
 * for an eat-count listener and a recovery timer; whichever ends first dissolves and despawns the
 * body. Update moves the shadow, counts down attack cooldown and charges sprint energy, while a
 * separate end-of-frame loop hides enemies far from the camera.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using BehaviorDesigner.Runtime;
using DG.Tweening;
using FIMSpace.GroundFitter;
using DynamicShadowProjector;
using UnityEngine;
using UnityStandardAssets.Characters.ThirdPerson;
using Random = UnityEngine.Random;


public class ActorComponent : MonoBehaviour
{
    /// <summary>
    /// Set only by Init. Instances are reused from a pool, so a non-null value on entry means the
    /// Actor is refreshed rather than replaced.
    /// </summary>
    public Actor Actor { get; set; }
    public AnimationManager AnimationManager;
    public FGroundFitter_Input input;
    public BehaviorTree BehaviorTree;
    public ActorType ActorType;
    public List<AnimationEvent> listAnimationEvent = new List<AnimationEvent>();
    private AudioSource audioSource;
    /// <summary>
    /// Adds an AudioSource to this GameObject on first access, so actors that never play sound
    /// carry none.
    /// </summary>
    public AudioSource AudioSource
    {
        get
        {
            if (audioSource == null)
            {
                audioSource = gameObject.AddComponent<AudioSource>();
            }

            return audioSource;
        }
    }

    /// <summary>
    /// Seconds left before the next attack; ResetAttackCD sets it and OnEnemyAttackCD counts it
    /// down to 0.
    /// </summary>
    public float AttackCDTime { get; private set; }

    private WaitForSeconds _waitForSeconds = new WaitForSeconds(0.5f);
    private WaitForEndOfFrame _waitForEndOfFrame = new WaitForEndOfFrame();

    private ThirdPersonCharacter _movement;
    private MaterialPropertyBlock _materialProperty;
    private Tweener tweenerDissolve;
    private LODGroup lodGroup;

    /// <summary>
    /// Raised only when a player component that already has an Actor is initialised again, that is
    /// when the player returns after death.
    /// </summary>
    public event System.Action<ActorComponent> ActionOnResurrectionEvent;

    /// <summary>
    /// Runs after each spawn from the pool. The player branch contains no await, so for a player
    /// the whole method has run before it returns; for other actors everything from the behavior
    /// load onward runs only after that load completes.
    /// </summary>
    public async Task Init(ActorType ActorType, ActorDataItem dataItem)
    {
        this.ActorType = ActorType;
        #region 初始化 Actor

        if (ActorType == ActorType.Player)
        {
            if(Actor == null)
            {
                // A player without an Actor first tries to restore one from saved game data and
                // creates a new Actor_Player only if nothing is restored.
                if (SingletonMono<GameManager>.Instance.GameData
                    .OnDeserializable(out Actor_Player actor_Player))
                {
                    actor_Player.SetDataTemp(dataItem, ActorType, -1);
                    Actor = actor_Player;
                }
                else
                {
                    Actor = new Actor_Player(dataItem, ActorType);
                }
            }
            else
            {
                // A returning player keeps its Actor and is refreshed with half of MaxHp,
                // truncated: MaxHp 101 gives 50.
                Actor.SetDataTemp(dataItem, ActorType, (int)(Actor.MaxHp * 0.5f));
                ActionOnResurrectionEvent?.Invoke(this);
            }
        }
        else
        {
            if (Actor == null)
            {
                Actor = new Actor_Animal(dataItem, ActorType);
            }
            else
            {
                Actor.SetDataTemp(dataItem, ActorType);
            }

            // The tree component is added once and kept across reuses; only its external behavior
            // is reloaded, from "Behavior/" by the name in the actor's data.
            if (!BehaviorTree)
            {
                // 加载对应的行为
                BehaviorTree = transform.gameObject.AddComponent<BehaviorTree>();
            }

            BehaviorTree.StartWhenEnabled = true;
            BehaviorTree.ExternalBehavior =
                await ResourcesManager.Load<ExternalBehaviorTree>(Actor.DataTemp.Behavior, "Behavior/");
            BehaviorTree.RestartWhenComplete = true;
            BehaviorTree.enabled = true;
            // RestartWhenComplete set above makes the behavior loop for as long as the tree is
            // enabled.
            BehaviorTree.EnableBehavior();
        }

        // The original material alone is what CloseAlphaEffect restores; ShowAlphaEffect uses that
        // material followed by matAlpha as a second renderer material.
        listOriginMat.Add(meshRenderer.sharedMaterial);
        listAlphaMat.Add(meshRenderer.sharedMaterial);
        listAlphaMat.Add(matAlpha);
        #endregion

        // Starting speeds; OnAttributeChangeEvent overwrites them when the Actor's speed
        // attributes change later.
        AnimationManager.movement.SetMoveSpeed(true, Actor.RunSpeed);
        AnimationManager.movement.SetMoveSpeed(false, Actor.WalkSpeed);
        AnimationManager.movement.SetIsCameraRoate(ActorType == ActorType.Player);
        RegisterEvent();
        // InGround also turns on the ThirdPersonCharacter that Awake switched off, so the body can
        // only move once it has been placed.
        InGround();
        SetLOD();
        SetMaterial();
        AddShadow();
        UIGamePlayView view = SingleBase<UIManager>.getInstance.GetView<UIGamePlayView>();
        if (view != null)
        {
            view.RefreshView();
        }
    }
    public Material matAlpha;
    public SkinnedMeshRenderer meshRenderer;
    private List<Material> listOriginMat = new List<Material>();
    private List<Material> listAlphaMat = new List<Material>();

    private void OnCollisionEnter(Collision other)
    {
        if (this.ActorType == ActorType.Player)
        {
            // Only the player reacts, and only to a collider whose GameObject is named exactly
            // "Deadline".
            if (other.collider.gameObject.name == "Deadline")
            {
                SingletonMono<GameManager>.Instance.RefreshPlayerPos();
            }
        }
    }

    public event System.Action<int> ActionOnSkinChanged;
    
    /// <summary>
    /// Equips the skin and announces its ID at once; the texture follows after an asynchronous load
    /// from "Skin/". Reading .material gives this renderer its own material instance, so others
    /// sharing the material keep their texture. Non-player actors are ignored.
    /// </summary>
    public async void OnSkinChange(ActorSkinDataItem skin)
    {
        if (ActorType == ActorType.Player)
        {
            (Actor as Actor_Player).OnEquipSkin(skin);
            ActionOnSkinChanged?.Invoke(skin.DataTemp.ID);
            
            var tex = await ResourcesManager.Load<Texture>(skin.DataTemp.TextureName, "Skin/");
            GetComponentInChildren<SkinnedMeshRenderer>().material.SetTexture("_MainTex", tex);
        }
    }
    /// <summary>
    /// Reapplies the texture of the skin currently equipped, looked up by the actor's data ID and
    /// the equipped skin ID.
    /// </summary>
    public async void GetSkin()
    {
        if (ActorType == ActorType.Player)
        {
            var actor = (Actor as Actor_Player);
            var skinid = actor.GetEquipSkinId;
            var skin = DataModuleManger.GetDataModule<ActorSkinDataModule>()
                .GetData(actor.DataTemp.ID, skinid);
            var tex = await ResourcesManager.Load<Texture>(skin.DataTemp.TextureName, "Skin/");
            GetComponentInChildren<SkinnedMeshRenderer>().material.SetTexture("_MainTex", tex);
        }
    }

    public void MoveForward()
    {
        StartCoroutine(MoveForwardStep());
    }
    IEnumerator MoveForwardStep()
    {
        AnimationManager.isActorInit = true;
        yield return _waitForSeconds;
        AnimationManager.isActorInit = false;
    }

    private void SetMaterial()
    {
        // One property block is kept for the component's lifetime and reused by the dissolve
        // tween; 0 puts a reused body back at the start of the 0-to-1 range.
        _materialProperty = new MaterialPropertyBlock();
        _materialProperty.SetFloat("_DissolveAmount", 0);
        meshRenderer.SetPropertyBlock(_materialProperty);
    }

    /// <summary>
    /// Players skip the effect and get the callback immediately. Others get a 15-second tween
    /// driving _DissolveAmount from 0 to 1, and the callback runs when it ends. A call made while a
    /// tween is running is ignored, callback included.
    /// </summary>
    public void ShowDissolveAnim(System.Action mAction)
    {
        if (ActorType == ActorType.Player)
        {
            mAction?.Invoke();
            return;
        }
        
        if (tweenerDissolve == null)
        {
            // This writes to the shared material asset, so it reaches every renderer using that
            // material without its own override.
            listOriginMat[0].SetFloat("_DissolveAmount", 0);
            tweenerDissolve = DOTween.To(() =>
                {
                    return 0;
                },
                num =>
                {
                    _materialProperty.SetFloat("_DissolveAmount", num);
                    meshRenderer.SetPropertyBlock(_materialProperty);
                }, 1f, 15f).OnComplete(() =>
                {
                    tweenerDissolve = null;
                    mAction?.Invoke();
                });
        }
    }

    private void SetLOD()
    {
        if (ActorType == ActorType.Player)
        {
            if (lodGroup) lodGroup.enabled = false;
        }
    }

    public void InGround()
    {
        // Casts straight down on the Default layer with no practical length limit and sets the
        // height 0.3 above the hit, keeping X and Z. With no hit the position stays as it is.
        Ray ray = new Ray(transform.position, -transform.up);
        var layermask = LayerMask.GetMask("Default");
        if (Physics.Raycast(ray, out RaycastHit hit, int.MaxValue, layermask))
        {
            transform.position = new Vector3(transform.position.x, hit.point.y + 0.3f, transform.position.z);
        }

        _movement.enabled = true;
    }
    private void Awake()
    {
        if (AnimationManager == null)
        {
            AnimationManager = GetComponent<AnimationManager>();
        }

        input = GetComponent<FGroundFitter_Input>();

        _movement = GetComponent<ThirdPersonCharacter>();
        // Kept off until InGround runs, so the character cannot move before it is placed.
        _movement.enabled = false;
        SingletonMono<GameManager>.Instance.ActionOnGamePasueChanged+= InstanceOnActionOnGamePasueChanged;
        // The handle is kept so OnDestroy can stop this loop.
        taskUpdate = TaskManager.CreateTask(OnUpdate(), true);
    }

    IEnumerator OnUpdate()
    {
        while (true)
        {
            yield return GameConfig.WaitForEndOfFrame;
            // A failing frame is only logged, so the loop keeps running.
            try
            {
                OnMeshEnable();
            }
            catch (System.Exception e)
            {
                Debug.LogException(e);
            }
        }
    }

    private void OnDestroy()
    {
        if (taskUpdate != null)
        {
            taskUpdate.Stop();
        }
        // GameManager keeps the subscription otherwise and would go on calling this destroyed
        // component.
        SingletonMono<GameManager>.Instance.ActionOnGamePasueChanged -= InstanceOnActionOnGamePasueChanged;
    }

    /// <summary>
    /// 距离相机一定范围内显示生物
    /// </summary>
    private void OnMeshEnable()
    {
        // Only live enemies are culled: within 20 units of the main camera they are activated,
        // beyond that deactivated.
        if (ActorType == ActorType.Enemy)
        {
            if (!Actor.IsDie)
            {
                float d = Vector3.Distance(SingletonMono<GameManager>.Instance.mainCamera.transform.position,
                    this.transform.position);
                if (d <= 20)
                {
                    // 如果是隐藏状态则设置成显示
                    if (gameObject.activeSelf == false)
                    {
                        this.gameObject.SetActive(true);
                    }
                }
                else
                {
                    // 如果是现实状态则设置成隐藏
                    if (gameObject.activeSelf == true)
                    {
                        this.gameObject.SetActive(false);
                    }
                }
            }
        }
    }

    private void InstanceOnActionOnGamePasueChanged(bool isPause)
    {
        if (BehaviorTree != null)
        {
            // Actors without a behavior tree ignore pause changes.
            BehaviorTree.enabled = !isPause;
        }
    }

    private DrawTargetObject drawTargetObject;
    private Transform tranShadow;
    private static Vector3 posShadow = new Vector3(0.76f, 1.35f, -0.39f);
    private static Vector3 rotShadow = new Vector3(46.947f, -56.085f, -19.684f);

    /// <summary>
    /// Until the pooled spawn finishes, drawTargetObject is null on first use and OnShadow does
    /// nothing.
    /// </summary>
    private async void AddShadow()
    {
        // A reused actor gives its previous shadow back first.
        if (this.drawTargetObject != null)
        {
            PoolManager.Despawn(this.drawTargetObject.gameObject);
        }
        this.drawTargetObject =
            await PoolManager.Spawn<DrawTargetObject>("Shadows", "Prefabs/GameItem/", Vector3.zero, null);
        this.tranShadow = this.drawTargetObject.transform;
        tranShadow.eulerAngles = rotShadow;
        // Puts the projector 3 units behind the actor along the projector's own forward axis, so
        // it faces the actor from the fixed rotation; OnShadow repeats this because followTarget
        // is off.
        tranShadow.position = transform.position - tranShadow.forward * 3f;
        drawTargetObject.followTarget = false;
        drawTargetObject.target = this.transform;
    }

    #region 注册事件

    /// <summary>
    /// Actor 监听事件
    /// </summary>
    private void RegisterEvent()
    {
        // Joining the live list here makes the actor visible to nearest-target searches as soon as
        // Init runs.
        SingletonMono<GameManager>.Instance.ActorManager.Register(this);
        Actor.ActionOnHitEvent += OnActionOnHitEvent;
        Actor.ActionOnDieEvent += OnActionOnDieEvent;
        #region UI刷新事件
        Actor.ActionOnHpChangeEvent += ActorOnActionOnHpChangeEvent;
        Actor.ActionOnEnergyChangeEvent += ActorOnActionOnEnergyChangeEvent;
        Actor.ActionOnExpChangeEvent += ActorOnActionOnExpChangeEvent;
        Actor.ActionOnAttributeChangeEvent += OnAttributeChangeEvent;
        Actor.ActionOnTipEvent += ActorOnActionOnTipEvent;
        #endregion

        if (ActorType == ActorType.Player)
        {
            Actor.ActionOnLevelUpEvent += OnActionOnLevelUpEvent;
        }
    }

    public event System.Action<ActorComponent> ActionOnHitEvent;
    public event System.Action<AttributeType> ActionOnAttributeChangeEvent;
    public event System.Action<int> ActionOnLevelUpEvent;
    public event System.Action<int> ActionOnHpChangeEvent;
    public event System.Action<int> ActionOnExpChangeEvent;
    public event System.Action<int> ActionOnEnergyChangeEvent;
    public event System.Action<ActorComponent> ActionOnEatCountChangeEvent;
    public event System.Action ActionOnAttackDamageEvent;
    
    /// <summary>
    /// 吃到提示
    /// </summary>
    private void ActorOnActionOnTipEvent(TipType arg1, int arg2)
    {
        SingletonMono<GameManager>.Instance.OnTipEvent(this, arg1, arg2);
    }

    private void ActorOnActionOnExpChangeEvent(int obj)
    {
        ActionOnExpChangeEvent?.Invoke(obj);
    }

    private void ActorOnActionOnEnergyChangeEvent(int obj)
    {
        ActionOnEnergyChangeEvent?.Invoke(obj);
    }

    private void ActorOnActionOnHpChangeEvent(int obj)
    {
        ActionOnHpChangeEvent?.Invoke(obj);
    }

    /// <summary>
    /// 取消 Actor 监听事件
    /// </summary>
    public void UnRegisterEvent()
    {
        // Removes what RegisterEvent added, under the same player condition for level-up. Death
        // calls it before attaching the eat-count listener, and Init subscribes again when the
        // object is reused.
        Actor.ActionOnHitEvent -= OnActionOnHitEvent;
        Actor.ActionOnDieEvent -= OnActionOnDieEvent;
        Actor.ActionOnAttributeChangeEvent -= OnAttributeChangeEvent;
        #region UI刷新事件
        Actor.ActionOnHpChangeEvent -= ActorOnActionOnHpChangeEvent;
        Actor.ActionOnEnergyChangeEvent -= ActorOnActionOnEnergyChangeEvent;
        Actor.ActionOnExpChangeEvent -= ActorOnActionOnExpChangeEvent;
        Actor.ActionOnTipEvent -= ActorOnActionOnTipEvent;
        #endregion
        if (ActorType == ActorType.Player)
        {
            Actor.ActionOnLevelUpEvent -= OnActionOnLevelUpEvent;
        }
    }

    /// <summary>
    /// Waits for the effect's own despawn time in milliseconds (2.5 s becomes 2500) before showing
    /// the level-up ad trigger box.
    /// </summary>
    private async void OnActionOnLevelUpEvent(int obj)
    {
        ActionOnLevelUpEvent?.Invoke(obj);
        var effect =
            (await PoolManager.Spawn<Transform>("Level_up", "Effect/", this.transform.position, null));
        await Task.Delay((int)(effect.GetComponent<AutoDeSpawn>().time * 1000));
        UIAdTriggerBoxView.Show(ADTrigger.LevelUp);
    }

    /// <summary>
    /// Subscribed only after death. Once the count reaches the eat total for the actor's current
    /// level, say 3 of 3, the recovery timer is stopped and the body is removed through
    /// UnRegisterDieActor, the same end YieldRecoveryActor reaches on timeout.
    /// </summary>
    private void OnActionOnEatCountChangeEvent(int count)
    {
        ActionOnEatCountChangeEvent?.Invoke(this);
        if (count >= Actor.DataTemp.listActorData[Actor.Level].EatTotal)
        {
            if (yieldRecoveryActor != null && yieldRecoveryActor.IsRuning)
            {
                yieldRecoveryActor.Stop();
                yieldRecoveryActor = null;
            }

            Actor.ActionOnEatCountChangeEvent -= OnActionOnEatCountChangeEvent;
            SingletonMono<GameManager>.Instance.ActorManager.UnRegisterDieActor(this);
        }
    }

    public event System.Action<ActorComponent> ActionOnDieEvent;
    
    TaskManager.TaskState taskUpdate;

    /// <summary>
    /// Saves game data first, then announces the death and moves this component to the dead list.
    /// For the player the switch to eat tracking waits for the ad trigger box callback; for others
    /// it happens at once.
    /// </summary>
    private async void OnActionOnDieEvent()
    {
        SingletonMono<GameManager>.Instance.GameData.OnSerializable();
        ActionOnDieEvent?.Invoke(this);
        AnimationManager.DeathAni();
        SingletonMono<GameManager>.Instance.ActorManager.UnRegister(this);
        if (ActorType == ActorType.Player)
        {
            UIAdTriggerBoxView.Show(ADTrigger.ActorDie, () =>
            {
                yieldRecoveryActor =
                    TaskManager.CreateTask(YieldRecoveryActor(), true);
                UnRegisterEvent();
                Actor.ActionOnEatCountChangeEvent += OnActionOnEatCountChangeEvent;
                if (BehaviorTree != null)
                {
                    BehaviorTree.enabled = false;
                }
                SingleBase<UIManager>.getInstance.Open<UIRecoveryMask>();
            });
        }
        else
        {
            yieldRecoveryActor =
                TaskManager.CreateTask(YieldRecoveryActor(), true);
            UnRegisterEvent();
            Actor.ActionOnEatCountChangeEvent += OnActionOnEatCountChangeEvent;
            if (BehaviorTree != null)
            {
                BehaviorTree.enabled = false;
            }
        }
    }

    /// <summary>
    /// obj is the attacking Actor. An enemy's tree gets "OnHitEvent" only if the attacker is at
    /// least 3 levels higher: attacker 5 sends it against enemy 2, not against enemy 3.
    /// </summary>
    private void OnActionOnHitEvent(Actor obj)
    {
        ActionOnHitEvent?.Invoke(this);
        SingletonMono<GameManager>.Instance.OnActorHit(obj.Attack, this);
        if (ActorType == ActorType.Enemy)
        {
            if (obj.Level - Actor.Level >= 3)
            {
                BehaviorTree.SendEvent("OnHitEvent");
            }
        }
        else if (ActorType == ActorType.Player)
        {
            SingletonMono<GameManager>.Instance.CameraShake();
        }

        PoolManager.Spawn<Transform>("Gongji", "Effect/", transform.position, null);
    }
    #endregion

    /// <summary>
    /// 属性发生改变
    /// </summary>
    private void OnAttributeChangeEvent(AttributeType type)
    {
        // Listeners hear every type; only the three speed types also update animation or movement
        // here.
        ActionOnAttributeChangeEvent?.Invoke(type);
        switch (type)
        {
            case AttributeType.AttackSpeed:
                AnimationManager.SetAnimationSpeed(AnimationName.Attack, Actor.AttackSpeed);
                break;
            case AttributeType.RunSpeed:
                AnimationManager.movement.SetMoveSpeed(true, Actor.RunSpeed);
                break;
            case AttributeType.WalkSpeed:
                AnimationManager.movement.SetMoveSpeed(false, Actor.WalkSpeed);
                break;
        }
    }

    #region Update
    /// <summary>
    /// Update does not run on an inactive GameObject, so shadow, cooldown and sprint pause for
    /// enemies hidden by OnMeshEnable.
    /// </summary>
    private void Update()
    {
        OnShadow();
        OnEnemyAttackCD();
        OnCheckIsSprint();
    }

    /// <summary>
    /// 出现阴影
    /// </summary>
    private void OnShadow()
    {
        // Dead actors hide the shadow. A living non-player shows it only within disShadow (20)
        // units of the player; the player, or anyone while no player exists, always has it moved
        // along.
        if (this.drawTargetObject == null)
        {
            return;
        }
        
        if (Actor.IsDie)
        {
            if (this.drawTargetObject.gameObject.activeSelf)
            {
                this.drawTargetObject.gameObject.SetActive(false);
            }
        }
        else
        {
            if (ActorType != ActorType.Player 
                && SingletonMono<GameManager>.Instance.Player != null)
            {
                disPlayer = Vector3.Distance(SingletonMono<GameManager>.Instance.Player.transform.position,
                    transform.position);
                if (disPlayer <= disShadow)
                {
                    if (!drawTargetObject.gameObject.activeSelf)
                    {
                        this.drawTargetObject.gameObject.SetActive(true);
                    }

                    tranShadow.position = transform.position - tranShadow.forward * 3f;
                }
                else
                {
                    if(this.drawTargetObject.gameObject.activeSelf)
                    {
                        drawTargetObject.gameObject.SetActive(false);
                    }
                }
            }
            else
            {
                tranShadow.position = transform.position - tranShadow.forward * 3f;
            }
        }
    }

    private float disPlayer;
    private float disShadow = 20;
    #endregion

    #region 奔跑计算

    /// <summary>
    /// Not cleared when sprinting stops, so partial seconds carry into the next sprint.
    /// </summary>
    private float sprintTime;

    /// <summary>
    /// Charges one RunCost per full second of moving sprint; resetting to 0 drops any excess over
    /// 1. Energy 25 with RunCost 10 leaves 15, then 5, which is below 10 and turns sprint off.
    /// </summary>
    private void OnCheckIsSprint()
    {
        if (ActorType == ActorType.Player && AnimationManager.movement.MoveVector != Vector3.zero &&
            AnimationManager.movement.Sprint)
        {
            sprintTime += Time.deltaTime;
            if (sprintTime >= 1.0f)
            {
                sprintTime = 0;
                Actor.OnAddEnergy(-Actor.RunCost, AddEneryType.Cost);
                if (Actor.CurEnergy < Actor.RunCost)
                {
                    input.SetSprint(false);
                    SingleBase<UIManager>.getInstance.GetView<UIGamePlayView>().SetRunTog();
                }
            }
        }
    }

    #endregion

    public void ShowAlphaEffect()
    {
        meshRenderer.sharedMaterials = listAlphaMat.ToArray();
    }

    public void CloseAlphaEffect()
    {
        meshRenderer.sharedMaterials = listOriginMat.ToArray();
    }

    TaskManager.TaskState yieldRecoveryActor;
    /// <summary>
    /// Dead bodies wait 1.5 s for the player and 10 s for others unless eating finishes first and
    /// stops this task.
    /// </summary>
    IEnumerator YieldRecoveryActor()
    {
        if (ActorType == ActorType.Player)
        {
            yield return new UnityEngine.WaitForSeconds(1.5f);
        }
        else
        {
            yield return new UnityEngine.WaitForSeconds(10f);
        }
        Actor.ActionOnEatCountChangeEvent -= OnActionOnEatCountChangeEvent;
        SingletonMono<GameManager>.Instance.ActorManager.UnRegisterDieActor(this);
        yieldRecoveryActor = null;
    }

    public void OnAttackDamageEvent()
    {
        ActionOnAttackDamageEvent?.Invoke();
    }

    /// <summary>
    /// Sound is skipped when globally off, and a request while this source is playing is dropped,
    /// not queued.
    /// </summary>
    public async void PlaySound(string name)
    {
        // 播放声音
        if (SingleBase<SoundManager>.getInstance.IsSound)
        {
            if (AudioSource.isPlaying) return;
            var clip =
                await ResourcesManager.GetAudioClip(name);
            AudioSource.clip = clip;
            AudioSource.loop = false;
            AudioSource.Play();
        }
    }

    #region 计算敌人攻击cd
    /// <summary>
    /// Clamps at 0 so the value never goes negative; it runs for every actor type.
    /// </summary>
    private void OnEnemyAttackCD()
    {
        if (AttackCDTime > 0)
        {
            AttackCDTime -= Time.deltaTime;
            if (AttackCDTime < 0)
            {
                AttackCDTime = 0;
            }
        }
    }

    public void ResetAttackCD()
    {
        AttackCDTime = Actor.DataTemp.AttackCD;
    }
    #endregion
}

/// <summary>
/// TriggerStart clears every fired flag; each TriggerExecute then fires each not-yet-fired action
/// whose time is reached. With actions at 0.2 and 0.5, calling with 0.3 fires the first, and a
/// later 0.6 fires the second.
/// </summary>
[System.Serializable]
public class AnimationEvent
{
    public AnimationName Animation;
    public List<AnimationAction> listAction = new List<AnimationAction>();

    private void Init()
    {
        for (int i = 0; i < listAction.Count; i++)
        {
            listAction[i].isTrigger = false;
        }
    }

    public void TriggerStart()
    {
        Init();
    }

    public void TriggerExecute(float time)
    {
        for (int i = 0; i < listAction.Count; i++)
        {
            if (!listAction[i].isTrigger && time >= listAction[i].time)
            {
                // 执行
                listAction[i].isTrigger = true;
                listAction[i].action.Invoke();
            }
        }
    }

    public void TriggerEnd()
    {
    }
}

[System.Serializable]
public class AnimationAction
{
    public float time;
    public UnityEngine.Events.UnityEvent action;

    /// <summary>
    /// Runtime fired flag: set by TriggerExecute, cleared by TriggerStart.
    /// </summary>
    [UnityEngine.HideInInspector] public bool isTrigger;
}
