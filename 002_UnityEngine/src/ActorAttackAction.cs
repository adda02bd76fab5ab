/*
 * Behavior-tree action that starts one attack on entry and stays Running while the AttackManager
 * reports an attack in progress. When the attack ends, it resets the actor's attack cooldown and
 * succeeds.
 */
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;
using UnityEngine;

[TaskDescription("攻击")]
public class ActorAttackAction : Action
{
    private AttackManager attackManager;

    public SharedTransform Target;

    ActorComponent actorComponent;

    bool isCanAttack;

    public override void OnAwake()
    {
        base.OnAwake();
        attackManager = transform.GetComponent<AttackManager>();
        actorComponent = transform.GetComponent<ActorComponent>();
    }

    public override void OnStart()
    {
        base.OnStart();
        attackManager.Attack();
    }

    public override TaskStatus OnUpdate()
    {
        // The task stays Running on every tick while IsAttack is true. If the tree aborts it
        // during that time, the cooldown reset below is skipped.
        if (attackManager.IsAttack())
        {
            return TaskStatus.Running;
        }

        //重置CD
        actorComponent.ResetAttackCD();
        return TaskStatus.Success;
    }
}
