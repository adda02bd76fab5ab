/*
 * Conditional that asks ActorManager for the nearest Player-type actor within a range around this
 * actor, over a full 360 degrees. On success it stores that actor's transform in the shared Target
 * and succeeds.
 */
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;
using UnityEngine;

[TaskDescription("检测玩家是否进入指定范围")]
public class CheckPlayerIsRange : Conditional
{
    public enum RangeType
    {
        Custom,
        AttackRange,
    }
    
    public SharedTransform Target;
    
    /// <summary>
    /// 追踪范围
    /// </summary>
    public RangeType rangeType;

    /// <summary>
    /// 追踪范围
    /// </summary>
    public float Range;

    ActorComponent actorComponent;
    private ActorComponent actor;

    public override void OnAwake()
    {
        base.OnAwake();
        actor = transform.GetComponent<ActorComponent>();
    }

    public override TaskStatus OnUpdate()
    {
        //处理custom类型无限大，做个极简简单值处理
        bool isInf = false;
        
        float range = 0f;
        switch (rangeType)
        {
            case RangeType.Custom:
                range = Range;
                // A Custom range of exactly 20 sets the isInf flag passed to
                // GetNearestDistanceActor; any other value is used as a plain range.
                if (range == 20f)
                {
                    isInf = true;
                }
                break;
            case RangeType.AttackRange:
                // AttackRange reads the actor's current value on each update.
                range = actor.Actor.AttackRange;
                break;
        }

        //player写死
        if (SingletonMono<GameManager>.Instance.ActorManager.GetNearestDistanceActor(transform, out actorComponent,
            range, 360f, ActorType.Player,false,isInf))
        {
            Target.SetValue(actorComponent.transform);
            return TaskStatus.Success;
        }

        return TaskStatus.Failure;
    }
}
