/*
 * Turns gameplay requests into Animator triggers and keeps flags for which action clip is running.
 * StateEventsBehaviour enter and exit callbacks set and clear IsAttack, IsHit and IsEat, and
 * AttackAnim, Eating and DoSkillAni fire their triggers only when IsDoPlayAnimation allows. Eating
 * runs a 1.5-second DOTween counter that reports progress to a callback and ends in OnBreakEat,
 * either completed or interrupted. For enemies it also switches FSpineAnimator on only in
 * locomotion states, and it freezes the Animator while the game is paused.
 */
using DG.Tweening;
using FIMSpace.FSpine;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.Characters.ThirdPerson;

public class AnimationManager : MonoBehaviour
{
    public Animator animator;
    public ThirdPersonCharacter movement;

    public ActorComponent ActorComponent;

    public float AnimationSpeed = 1;

    /// <summary>
    /// Maps each enum value to its name, filled once in Awake, so state checks assume each Animator
    /// state is named exactly like its enum value.
    /// </summary>
    private Dictionary<AnimationName, string> dicAnimationName = new Dictionary<AnimationName, string>();

    FSpineAnimator spineAnimator;
    protected bool animatorHaveAnimationSpeedProp;

    protected string lastAnim = "";
    /// <summary>
    /// When true, enemies keep the spine animator off even in Walk, Run and Idle.
    /// </summary>
    public bool isActorInit;

    protected ParticleSystem runSmoke;

    /// <summary>
    /// When fields are not assigned in the inspector, this expects ThirdPersonCharacter,
    /// FSpineAnimator and ActorComponent on the same object and the GameManager singleton to exist,
    /// since all of them are used directly below.
    /// </summary>
    void Awake()
    {
        if (animator == null)
        {
            animator = GetComponent<Animator>();
        }
        if (movement == null)
        {
            movement = GetComponent<ThirdPersonCharacter>();
        }
        if (animator)
        {
            // Check if the animator has an AnimationSpeed parameter.
            if (HasParameter("AnimationSpeed"))
            {
                animatorHaveAnimationSpeedProp = true;
            }
            // With root motion off, clips do not move the body; position comes from the movement
            // component.
            animator.applyRootMotion = false;
        }

        spineAnimator = GetComponent<FSpineAnimator>();
        // Starts disabled; only an enemy entering a locomotion state switches it on.
        spineAnimator.enabled = false;

        if (ActorComponent == null)
        {
            ActorComponent = GetComponent<ActorComponent>();
        }
        foreach (AnimationName item in Enum.GetValues(typeof(AnimationName)))
        {
            dicAnimationName[item] = item.ToString();
        }
        movement.ActionOnInAirChanged += MovementOnActionOnInAirChanged;
        ActorComponent.ActionOnResurrectionEvent += OnInit;
        SingletonMono<GameManager>.Instance.ActionOnGamePasueChanged += InstanceOnActionOnGamePasueChanged;
        var smoke = transform.Find("Benpao_smoke");
        if (smoke != null)
        {
            runSmoke = smoke.GetComponent<ParticleSystem>();
            // The smoke effect is found by child name and hidden at start.
            runSmoke.gameObject.SetActive(false);
        }
    }

    void InstanceOnActionOnGamePasueChanged(bool isGamePasue)
    {
        // A disabled Animator holds the current pose until the pause ends.
        this.animator.enabled = !isGamePasue;
    }

    void OnDestroy()
    {
        SingletonMono<GameManager>.Instance.ActionOnGamePasueChanged -= InstanceOnActionOnGamePasueChanged;
    }

    void OnEnable()
    {
        // Subscribing here and unsubscribing in OnDisable keeps handlers from stacking when the
        // object is re-enabled.
        var events = animator.GetBehaviours<StateEventsBehaviour>();
        foreach (var item in events)
        {
            item.ActionOnEnterState += EventStateOnActionOnEnterState;
            item.ActionOnExitState += EventStateOnActionOnExitState;
        }
    }

    void OnDisable()
    {
        var events = animator.GetBehaviours<StateEventsBehaviour>();
        foreach (var item in events)
        {
            item.ActionOnEnterState -= EventStateOnActionOnEnterState;
            item.ActionOnExitState -= EventStateOnActionOnExitState;
        }
    }

    void MovementOnActionOnInAirChanged(bool inAir)
    {
        Debug.Log($"============inAir:{inAir}");
        if (inAir)
        {
            animator.SetTrigger("StartJump");
        }
        else
        {
            animator.SetTrigger("EndJump");
        }
    }

    public void EventStateOnActionOnEnterState(AnimatorStateInfo info)
    {
        if (info.IsName(GetAnimationName(AnimationName.Attack)))
        {
            IsAttack = true;
            if (AttackEvent != null)
            {
                // AttackEvent is one-shot: it runs when the attack state is entered and is then
                // cleared, so re-entering the state does not repeat it.
                AttackEvent();
                AttackEvent = null;
            }
        }
        else if (info.IsName(GetAnimationName(AnimationName.Hit)))
        {
            IsHit = true;
        }
        else if (info.IsName(GetAnimationName(AnimationName.Eating)))
        {
            IsEat = true;
        }
        // For enemies the spine animator runs only in Walk, Run or Idle while isActorInit is
        // false; any other state turns it off.
        if (ActorComponent.ActorType == ActorType.Enemy)
        {
            if (info.IsName(GetAnimationName(AnimationName.Walk))
           || info.IsName(GetAnimationName(AnimationName.Run))
           || info.IsName(GetAnimationName(AnimationName.Idle)))
            {
                if (!isActorInit)
                {
                    spineAnimator.enabled = true;
                }
                else
                {
                    spineAnimator.enabled = false;
                }
            }
            else
            {
                spineAnimator.enabled = false;
            }
        }
    }

    public void EventStateOnActionOnExitState(AnimatorStateInfo info)
    {
        // Each flag set on entering a state is cleared on leaving that same state.
        if (info.IsName(GetAnimationName(AnimationName.Attack)))
        {
            IsAttack = false;
        }
        else if (info.IsName(GetAnimationName(AnimationName.Hit)))
        {
            IsHit = false;
        }
        else if (info.IsName(GetAnimationName(AnimationName.Eating)))
        {
            IsEat = false;
        }
    }

    /// <summary>
    /// On resurrection all four action flags are cleared, so IsAnimation is false again.
    /// </summary>
    void OnInit(ActorComponent actorComponent)
    {
        IsAttack = false;
        IsHit = false;
        IsEat = false;
        IsDoSkill = false;
    }

    void Update()
    {
        HandleAnimations();
    }

    public bool IsAnimation
    {
        get
        {
            return IsAttack || IsHit || IsEat || IsDoSkill;
        }
    }

    protected virtual void HandleAnimations()
    {
        if (ActorComponent.Actor == null)
        {
            return;
        }
        // Dead or eating enemies get the spine animator switched off, even if a locomotion state
        // enabled it.
        if (ActorComponent.Actor.IsDie || IsPlaying(GetAnimationName(AnimationName.Eating)))
        {
            if (spineAnimator.enabled && ActorComponent.ActorType == ActorType.Enemy)
            {
                spineAnimator.enabled = false;
            }
        }
        // A dead actor stops updating Speed, so the animator keeps the last value.
        if (ActorComponent.Actor.IsDie)
        {
            return;
        }

        // Update animator params
        animator.SetFloat("Speed", movement.ActiveSpeed);
    }

    /// <summary>
    /// Linear scan over the controller's parameters, compared by exact name.
    /// </summary>
    public bool HasParameter(string paramName)
    {
        foreach (AnimatorControllerParameter param in animator.parameters)
        {
            if (param.name == paramName)
                return true;
        }
        return false;
    }

    #region 动作

    public bool IsAttack { get; protected set; }

    public bool IsHit { get; protected set; }
    /// <summary>
    /// Cycles 0 to 3 through HitAnim.
    /// </summary>
    protected int HitIndex
    {
        set;
        get;
    }

    public bool IsEat { get; protected set; }

    public bool IsDoSkill { get; set; }

    /// <summary>
    /// 普通攻击
    /// </summary>
    public bool AttackAnim(Action AttackEvent)
    {
        // AttackBase has already stored the callback; sound and trigger happen only when it
        // accepts.
        if (AttackBase(AttackEvent))
        {
            ActorComponent.PlaySound(ActorComponent.Actor.DataTemp.AttackSound);
            animator.SetTrigger("IsAttack");
            return true;
        }
        return false;
    }
    /// <summary>
    /// 特殊攻击
    /// </summary>
    public bool SpecialAttackAnim(Action AttackEvent)
    {
        if (AttackBase(AttackEvent))
        {
            ActorComponent.PlaySound(ActorComponent.Actor.DataTemp.AttackSound);
            animator.SetTrigger("IsSpecialAttack");
            return true;
        }
        return false;
    }

    private bool AttackBase(Action AttackEvent)
    {
        // Refuses while the gate blocks or an attack is flagged; the previous AttackEvent is kept
        // in that case.
        if (IsDoPlayAnimation() && !IsAttack)
        {
            this.AttackEvent = AttackEvent;
            return true;
        }
        else
        {
            Debug.Log("IsGround    " + movement.IsGrounded.ToString());
        }
        return false;
    }
    public void HitAnim()
    {
        if (!IsAttack && !IsEat)
        {
            // Reset happens before sending, so successive hits send 0, 1, 2, 3, 0, and so on:
            // after sending 3 the index is 4, and the next call resets it to 0.
            if (HitIndex > 3)
            {
                HitIndex = 0;
            }
            animator.SetTrigger("IsHit");
            animator.SetInteger("HitIndex", HitIndex);
            HitIndex++;
        }
    }
    public void DeathAni()
    {
        if (ActorComponent.Actor.IsDie)
        {
            // Dying cancels any ongoing eat, which is reported as Fail.
            OnBreakEat();
            animator.SetTrigger("IsDeath");
        }
    }
    private System.Action AttackEvent;
    /// <summary>
    /// A non-null eatCallBack marks an eat in progress; OnBreakEat relies on it.
    /// </summary>
    private System.Action<EatingState, float> eatCallBack;
    private Tweener eatEvent;
    public bool Eating(ActorComponent actor, System.Action<EatingState, float> callBack)
    {
        if (IsDoPlayAnimation())
        {
            this.eatCallBack = callBack;
            SingleBase<SoundManager>.getInstance.PlaySound(SoundName.Eat, false);
            animator.SetTrigger("IsEating");
            // IsEat is set at once rather than on state entry, so IsAnimation is true from this
            // frame.
            IsEat = true;
            float t = 0;
            // Tweens the local t from 0 to 1 over 1.5 seconds; the lambdas below read the same
            // captured variable.
            this.eatEvent = DOTween.To(() => t, x => t = x, 1, 1.5f);
            this.eatEvent.onComplete += () =>
            {
                // OnBreakEat(true) reports Complete with 1 first, then the eaten actor is passed
                // to OnEat.
                OnBreakEat(true);
                this.ActorComponent.Actor.OnEat(actor.Actor);
            };
            this.eatEvent.onUpdate += () =>
            {
                // Reports the current fraction 0 to 1 on every tween update.
                callBack(EatingState.Eating, t);
            };
            return true;
        }
        else
        {
            Debug.Log("IsGround    " + movement.IsGrounded.ToString());
        }
        return false;
    }

    public void OnBreakEat(bool isOver = false)
    {
        // Returns early when no eat is active, which keeps Kill and the callback below from
        // running on a null tween or callback. The Eating state can still play after an eat ended.
        if (eatCallBack == null)
        {
            return;
        }
        StopEatAni();
        IsEat = false;
        // Killing the tween stops a later onComplete, so an interrupted eat never reaches OnEat.
        this.eatEvent.Kill();
        this.eatEvent = null;
        if (isOver)
        {
            eatCallBack(EatingState.Complete, 1);
        }
        else
        {
            // Interruption notifies GameManager and reports Fail with 0.
            SingletonMono<GameManager>.Instance.OnBreakEat();
            eatCallBack(EatingState.Fail, 0);
        }
        // Cleared last, so a repeat call returns early.
        eatCallBack = null;
    }

    private void StopEatAni()
    {
        animator.SetTrigger("EatingEnd");
    }

    public bool DoSkillAni(SkillTreeDataItem skill)
    {
        var isDo = IsDoPlayAnimation();
        if (isDo)
        {
            // Cleared by AttackManager's YieldSkill once the skill's time has run out.
            IsDoSkill = true;
            animator.SetTrigger("Skill");
            animator.SetInteger("SkillId", skill.DataTemp.SkillAnimation);
        }
        return isDo;
    }

    private string GetAnimationName(AnimationName name)
    {
        // Every enum value was added in Awake, so any AnimationName is found.
        return dicAnimationName[name];
    }

    /// <summary>
    /// 设置动作的播放速率  
    /// </summary>
    public void SetAnimationSpeed(AnimationName name, float speed = 1)
    {
        switch (name)
        {
            case AnimationName.Attack:
                // Only Attack has a speed parameter; other names are ignored.
                animator.SetFloat("AttackSpeed", speed);
                break;
        }
    }

    private bool IsPlaying(string animationName)
    {
        // Checks only the base layer, index 0.
        return animator.GetCurrentAnimatorStateInfo(0).IsName(animationName);
    }

    public bool IsDoPlayAnimation()
    {
        // Acts as the gate for new actions: grounded, base layer not in the Attack, Hit, Eating or
        // Jump states, and no skill running. It checks the current state, not the IsAttack flag.
        return !IsPlaying(GetAnimationName(AnimationName.Attack)) && movement.IsGrounded && !IsPlaying(GetAnimationName(AnimationName.Hit)) && !IsPlaying(GetAnimationName(AnimationName.Eating)) && !IsPlaying(GetAnimationName(AnimationName.Jump))
            && !IsDoSkill;
    }
    #endregion
}
