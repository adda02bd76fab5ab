/*
 * Action that writes a destination into the shared MovePoint on start, chosen by Type, and
 * succeeds on its first update.
 */
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;
using UnityEngine;

[TaskDescription("生成位移点")]
public class CreateMovePointAction : Action
{
    public enum CreateType
    {
        PlayerPoint,
        PlayerDistance,
        Random,
    }

    public SharedVector3 MovePoint;

    public CreateType Type;

    public float Distance;

    private Transform spawnPoint;

    public float Range;

    public override void OnAwake()
    {
        base.OnAwake();
        // Random points are centred on the parent, so the actor must have one when Type is Random.
        spawnPoint = transform.parent;
    }

    public override void OnStart()
    {
        switch (Type)
        {
            case CreateType.PlayerPoint:
                MovePoint.SetValue(SingletonMono<GameManager>.Instance.Player.transform.position);
                break;
            case CreateType.PlayerDistance:
                Vector3 playerPos = SingletonMono<GameManager>.Instance.Player.transform.position;
                // The point lies Distance along the player-to-actor direction, measured from the
                // actor. Example: with the actor at the origin, the player at (0,0,-4) and
                // Distance 3, the point is (0,0,3).
                Vector3 dir = (transform.position - playerPos).normalized;
                //敌人与玩家方向上的move位置
                Vector3 movePoint = (transform.position + dir * Distance);
                MovePoint.SetValue(movePoint);
                break;
            case CreateType.Random:
                Vector3 posSpawn = spawnPoint.transform.position;
                //计算偏移
                posSpawn.x += UnityEngine.Random.Range(-Range, Range);
                posSpawn.z += UnityEngine.Random.Range(-Range, Range);
                MovePoint.SetValue(posSpawn);
                break;
        }
    }

    public override TaskStatus OnUpdate()
    {
        return TaskStatus.Success;
    }
}
