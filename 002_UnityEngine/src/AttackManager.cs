/*
 * Runs attack and skill logic for an actor on top of AnimationManager. Attack and SpecialAttack
 * check death, energy for players, and animation state, then ask AnimationManager to play. The
 * supplied callback runs when the attack state is entered: it deducts energy, may start a
 * coroutine turning toward the selected enemy, and starts one that drives the actor's attack
 * animation event while IsAttack lasts. Damage comes through ActorComponent's attack-damage event,
 * with the target picked by GetAttackTarget. Skills deal damage once after their ReadyTime.
 */
using FrameworkDesign;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class AttackManager : MonoBehaviour
{
    AnimationManager animationManager;
    ActorComponent actorComponent;
    bool isAttacking;

    void Awake()
    {
        if (animationManager == null)
        {
            animationManager = GetComponent<AnimationManager>();
        }
        if (actorComponent == null)
        {
            actorComponent = GetComponent<ActorComponent>();
        }
        actorComponent.ActionOnAttackDamageEvent += OnAttackDamage;
        actorComponent.ActionOnHitEvent += Hit;
    }

    public bool IsAttack()
    {
        return animationManager.IsAttack;
    }

    public bool IsHit()
    {
        return animationManager.IsHit;
    }

    /// <summary>
    /// The target must be another ActorType, within AttackRange, and within half of AttackAngle of
    /// forward; for example, AttackAngle 90 accepts targets up to 45 degrees off.
    /// </summary>
    public bool IsCanAttackActor(ActorComponent actorComponent)
    {
        //和自己不是同一个种族
        if (actorComponent.ActorType != this.actorComponent.ActorType)
        {
            //距离没有超出攻击范围
            if ((this.transform.position - actorComponent.transform.position).magnitude <= this.actorComponent.Actor.AttackRange)
            {
                // A positive dot product keeps the target in the front half before the angle test.
                v1 = this.transform.forward;
                v2 = (actorComponent.transform.position - this.transform.position).normalized;
                var d = Vector3.Dot(v2, v1);
                var a = Vector3.Angle(v1, v2);
                if (d > 0 && a <= this.actorComponent.Actor.AttackAngle * 0.5f)//在扇形范围内
                {
                    return true;
                }
            }
        }
        return false;
    }

    /// <summary>
    /// 执行普通攻击
    /// </summary>
    public void Attack()
    {
        if (actorComponent.Actor.IsDie)
        {
            return;
        }
        // Only players pay energy; enemies skip this check and are compared here against
        // AttackCost.
        if (actorComponent.ActorType == ActorType.Player && actorComponent.Actor.CurEnergy < actorComponent.Actor.AttackCost)
        {
            return;
        }
        if (!animationManager.IsDoPlayAnimation())
        {
            return;
        }
        animationManager.AttackAnim(() => AttackCallBack(false));
    }

    public bool SpecialAttack()
    {
        if (AttackBase(true))
        {
            // AttackBase(true) compares energy against SpecialAttackCost instead.
            return animationManager.SpecialAttackAnim(() => AttackCallBack(true));
        }
        return false;
    }

    /// <summary>
    /// 攻击前的检查
    /// </summary>
    private bool AttackBase(bool isSpecial = false)
    {
        if (actorComponent.Actor.IsDie)
        {
            return false;
        }
        if (actorComponent.ActorType == ActorType.Player && actorComponent.Actor.CurEnergy < (isSpecial ? actorComponent.Actor.SpecialAttackCost : actorComponent.Actor.AttackCost))
        {
            return false;
        }
        if (animationManager.IsAttack)
        {
            return false;
        }
        return true;
    }

    private void AttackCallBack(bool isSpecial)
    {
        if (actorComponent.ActorType == ActorType.Player)
        {
            // Energy is spent only when the attack state is entered, so refused requests cost
            // nothing; for example, energy 10 with cost 3 leaves 7.
            isSpecialAttack = isSpecial;
            if (isSpecial)
            {
                actorComponent.Actor.OnAddEnergy(-actorComponent.Actor.SpecialAttackCost, AddEneryType.Cost, false);
            }
            else
            {
                actorComponent.Actor.OnAddEnergy(-actorComponent.Actor.AttackCost, AddEneryType.Cost, false);
            }
            // Turning starts only when the selected enemy is not already inside the attack sector.
            if (SingletonMono<GameManager>.Instance.NowSelectEnemy != null && !IsCanAttackActor(SingletonMono<GameManager>.Instance.NowSelectEnemy))
            {
                TaskManager.CreateTask(YiedlRotate(), true);
            }
        }
        // The guard keeps a single YieldAttack running; it clears yieldAttack itself when done.
        // Special attacks also pass AnimationName.Attack here.
        if (yieldAttack == null)
        {
            yieldAttack = TaskManager.CreateTask(YieldAttack(AnimationName.Attack), true);
        }
    }

    /// <summary>
    /// 沿y轴转面向执行中的敌人
    /// </summary>
    private IEnumerator YiedlRotate()
    {
        // Turning ends with the attack or skill, since it cannot bring a target beyond range.
        while (animationManager.IsAnimation && SingletonMono<GameManager>.Instance.NowSelectEnemy != null && !IsCanAttackActor(SingletonMono<GameManager>.Instance.NowSelectEnemy))
        {
            var rotation = Quaternion.LookRotation((SingletonMono<GameManager>.Instance.NowSelectEnemy.transform.position - this.transform.position).normalized);
            // Lerp factor is AttackRotationSpeed * deltaTime, for example 20 * 0.016 = 0.32 per
            // frame; only yaw is kept on the next line.
            var rot = Quaternion.Lerp(this.transform.rotation, rotation, AttackRotationSpeed * Time.deltaTime);
            this.transform.rotation = Quaternion.Euler(new Vector3(this.transform.eulerAngles.x, rot.eulerAngles.y, transform.eulerAngles.z));
            yield return null;
        }
    }

    public void Hit(ActorComponent actor)
    {
    }

    Vector3 v1,v2;
    TaskManager.TaskState yieldAttack;

    private IEnumerator YieldAttack(AnimationName animationName)
    {
        float time = 0;
        // Uses the first event entry for this animation; if there is none, clearing yieldAttack
        // lets the next attack try again.
        var animationEvent = actorComponent.listAnimationEvent.Find(x => x.Animation == animationName);
        if (animationEvent == null)
        {
            yieldAttack = null;
            yield break;
        }
        animationEvent.TriggerStart();
        // Waits a frame before each TriggerExecute, so it receives the time accumulated since the
        // attack started and stops once IsAttack clears on state exit.
        while (animationManager.IsAttack)
        {
            yield return null;
            time += Time.deltaTime;
            animationEvent.TriggerExecute(time);
        }
        animationEvent.TriggerEnd();
        yieldAttack = null;
    }

    /// <summary>
    /// Called through ActorComponent's attack-damage event and deals Actor.Attack to the chosen
    /// target, if any.
    /// </summary>
    private void OnAttackDamage()
    {
        if (actorComponent.Actor.IsDie)
        {
            return;
        }

        ActorComponent target = GetAttackTarget();
        //不在攻击范围内
        if(target != null)
        {
            target.Actor.OnHit(actorComponent.Actor, actorComponent.Actor.Attack);
        }
    }

    bool isSpecialAttack;

    /// <summary>
    /// 技能
    /// </summary>
    public bool DoSkill(int skillId)
    {
        var skill = DataModuleManger.GetDataModule<SkillTreeDataModule>().GetData(skillId);
        // DoSkillAni returns false when the animation gate refuses, so a refused skill starts no
        // coroutine.
        if (skill != null && animationManager.DoSkillAni(skill))
        {
            if (SingletonMono<GameManager>.Instance.NowSelectEnemy != null && !IsCanAttackActor(SingletonMono<GameManager>.Instance.NowSelectEnemy))
            {
                TaskManager.CreateTask(YiedlRotate(), true);
            }
            TaskManager.CreateTask(YieldSkill(skill), true);
            return true;
        }
        return false;
    }

    private IEnumerator YieldSkill(SkillTreeDataItem dataItem)
    {
        float time = 0;
        bool isTrigger = false;
        // Deals damage once, on the first frame time reaches ReadyTime, then runs until SkillTime.
        // With ReadyTime 0.5 and SkillTime 1.2, the hit lands near 0.5 and the loop ends just past
        // 1.2. A ReadyTime above SkillTime gives no hit.
        while (time <= dataItem.DataTemp.SkillTime)
        {
            yield return null;
            time += Time.deltaTime;
            if (time >= dataItem.DataTemp.ReadyTime)
            {
                if (isTrigger == false)
                {
                    isTrigger = true;
                    switch (dataItem.Type)
                    {
                        case SkillType.Attack:
                            //临帖下载，因为已经又技能礼盒进行了判断，所以直接做伤害
                            var target = GetAttackTarget();
                            if (target != null)
                            {
                                OnDamage(target.Actor, dataItem);
                            }
                            break;
                        case SkillType.Assist:
                            break;
                        case SkillType.Special:
                            break;
                    }
                }
            }
        }
        // Clearing this reopens IsDoPlayAnimation for new actions.
        animationManager.IsDoSkill = false;
    }

    /// <summary>
    /// 获取被攻击的单位
    /// </summary>
    private ActorComponent GetAttackTarget()
    {
        // Enemies attack the nearest player in range and angle. Players use the selected enemy, or
        // the nearest enemy when nothing is selected.
        ActorComponent target = null;
        ActorType attackType = ActorType.Enemy;
        //自己是敌人
        if (actorComponent.ActorType == ActorType.Enemy)
        {
            attackType = ActorType.Player;
            SingletonMono<GameManager>.Instance.ActorManager.GetNearestDistanceActor(transform, out target, actorComponent.Actor.AttackRange, actorComponent.Actor.AttackAngle, attackType, false, false);//自动甩面朝最近的敌人
        }
        else if (actorComponent.ActorType == ActorType.Player)
        {
            attackType = ActorType.Enemy;
            if (SingletonMono<GameManager>.Instance.NowSelectEnemy != null)
            {
                target = SingletonMono<GameManager>.Instance.NowSelectEnemy;
                if (!IsCanAttackActor(target))
                {
                    // A selected enemy out of reach gives no target; there is no fallback to the
                    // nearest enemy.
                    target = null;
                }
            }
            else
            {
                SingletonMono<GameManager>.Instance.ActorManager.GetNearestDistanceActor(transform, out target, actorComponent.Actor.AttackRange, actorComponent.Actor.AttackAngle, attackType, false, false);//自动甩面朝最近的敌人
            }
        }
        return target;
    }

    private void OnDamage(Actor target, SkillTreeDataItem skill)
    {
        // A null skill does nothing.
        if (skill != null)
        {
            target.OnHit(actorComponent.Actor, skill);
        }
    }

    /// <summary>
    /// Lerp speed used by YiedlRotate when turning toward the selected enemy.
    /// </summary>
    public float AttackRotationSpeed = 20f;
}
