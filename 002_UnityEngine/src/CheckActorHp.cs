/*
 * Conditional that succeeds while the actor's current HP is at or below hpValue times its max HP.
 * With MaxHp 200 and hpValue 0.3, it succeeds at 60 HP or less.
 */
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;


[TaskDescription("检测角色血量")]
public class CheckActorHp : Conditional
{
    /// <summary>
    /// 目标血量百分比
    /// </summary>
    public float hpValue = 0.3f;

    private ActorComponent actorComponent;


    public override void OnAwake()
    {
        base.OnAwake();
        actorComponent = transform.GetComponent<ActorComponent>();
    }

    public override TaskStatus OnUpdate()
    {
        if (actorComponent.Actor.CurHp <= hpValue * actorComponent.Actor.MaxHp)
        {
            return TaskStatus.Success;
        }

        return TaskStatus.Failure;
    }
}
