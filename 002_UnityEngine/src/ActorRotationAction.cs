using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;
using UnityEngine;

public class ActorRotationAction : Action
{
    public SharedTransform Target;

    Transform target;

    private AttackManager attackManager;

    /// <summary>
    /// 转身速度
    /// </summary>
    public float rotionSpeed = 10f;

    private Quaternion rotation;

    bool isCanAttack;

    ActorComponent actorComponent;

    public override void OnAwake()
    {
        base.OnAwake();
        attackManager = transform.GetComponent<AttackManager>();
    }

    public override void OnStart()
    {
        target = null;
        // An unset Target leaves target null, and the task fails. A set one must have an
        // ActorComponent.
        if (Target != null && Target.Value != null)
        {
            target = Target.Value;
            actorComponent = target.GetComponent<ActorComponent>();
            isCanAttack = attackManager.IsCanAttackActor(actorComponent);
            if (!isCanAttack)
            {
                // Rotates towards the target until it comes into attack range.
                rotation = Quaternion.LookRotation((target.position - transform.position).normalized);
            }
            
        }
    }

    public override TaskStatus OnUpdate()
    {
        if (target == null)
        {
            return TaskStatus.Failure;
        }

        //范围之内结束旋转
        if (isCanAttack)
        {
            return TaskStatus.Success;
        }

        rotation = Quaternion.LookRotation((target.position - transform.position).normalized);

        //要旋转到的位置
        Quaternion targetRotation = Quaternion.Lerp(transform.rotation, rotation, rotionSpeed * Time.deltaTime);
        // The Lerp result is already a world rotation; only its yaw is applied, so pitch and roll
        // stay as they are.
        transform.rotation = Quaternion.Euler(new Vector3(transform.eulerAngles.x, targetRotation.eulerAngles.y,
            transform.eulerAngles.z));
        
        
        isCanAttack = attackManager.IsCanAttackActor(actorComponent);
        
        return TaskStatus.Running;
    }

    public override void OnEnd()
    {
        base.OnEnd();
    }
}
