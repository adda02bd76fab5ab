/*
 * Behavior-tree action that steers the actor through FGroundFitter_Input toward either the
 * player's live position or the point in the shared MovePoint variable. OnStart fixes the target,
 * direction and remaining distance, and the task fails at once if the actor already stands within
 * StoppoingDistance. When chasing the player, each update refreshes the target and direction; for
 * either target it updates the remaining distance. CheckMove then either keeps feeding the
 * direction or zeroes the input and succeeds. OnEnd always zeroes the input, so an interrupted
 * move does not keep walking.
 */
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;
using FIMSpace.GroundFitter;
using UnityEngine;

[TaskDescription("移动")]
public class ActorMoveAction : Action
{
    public enum MoveType
    {
        PlayerPoint,
        CustomPoint,
    }

    private FGroundFitter_Input input;

    public float StoppoingDistance = 1f;

    /// <summary>
    /// 是否奔跑
    /// </summary>
    public bool isRun = true;

    public SharedVector3 MovePoint;
    public MoveType mMoveType;

    private Vector3 movePoint;
    private Vector3 moveDir;

    private bool isCanMove = false;

    public override void OnAwake()
    {
        base.OnAwake();
        input = transform.GetComponent<FGroundFitter_Input>();
    }

    private Vector3 lastPos;
    private float disOffset;
    private float dis;

    /// <summary>
    /// Sprint state is set before the distance check, so it is applied even when the task then
    /// fails.
    /// </summary>
    public override void OnStart()
    {
        input.SetSprint(isRun);

        //移动至玩家
        switch (mMoveType)
        {
            case MoveType.PlayerPoint:
                movePoint = SingletonMono<GameManager>.Instance.Player.transform.position;
                break;
            case MoveType.CustomPoint:
                movePoint = MovePoint.Value;
                break;
        }

        moveDir = (movePoint - transform.position).normalized;

        dis = Vector3.Distance(movePoint, transform.position);
        lastPos = transform.position;
        isCanMove = false;
        if (dis > StoppoingDistance)
        {
            // A target 0.8 units away with StoppoingDistance 1 leaves isCanMove false, and the
            // first update returns Failure.
            isCanMove = true;
        }
    }


    public override TaskStatus OnUpdate()
    {
        //刚好时停止移动
        if (!isCanMove)
        {
            input.SetMoveVector(Vector3.zero);
            return TaskStatus.Failure;
        }

        if (mMoveType == MoveType.PlayerPoint)
        {
            movePoint = SingletonMono<GameManager>.Instance.Player.transform.position;
            moveDir = (movePoint - transform.position).normalized;
        }

        disOffset = Vector3.Distance(lastPos, transform.position);
        // Remaining distance to a custom point is cut by distance actually travelled; to the
        // player, who moves, it is measured again.
        dis = mMoveType == MoveType.PlayerPoint ? Vector3.Distance(movePoint, transform.position) : dis - disOffset;
        lastPos = transform.position;

        return CheckMove();
    }

    TaskStatus CheckMove()
    {
        // Custom-point example: starting 10 units away and covering 0.5 per update, the remaining
        // distance reaches 1 after 18 updates and the task succeeds.
        if (dis <= StoppoingDistance)
        {
            input.SetMoveVector(Vector3.zero);
            return TaskStatus.Success;
        }


        //移动
        input.SetMoveVector(moveDir);

        return TaskStatus.Running;
    }

    public override void OnEnd()
    {
        base.OnEnd();
        input.SetMoveVector(Vector3.zero);
    }
}
