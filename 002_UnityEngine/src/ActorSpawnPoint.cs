/*
 * Spawn area that reacts the first time the player comes within the horizontal radius of its
 * sphere collider. It then spawns the table-driven number of enemies at random spots around itself
 * and keeps that count up by respawning each one delayTime after it dies. The collider itself is
 * disabled: FixedUpdate compares the player's XZ distance with the collider's radius each step and
 * fires enter and exit once per crossing. Enter and exit also tell GameManager about a boss among
 * the spawned actors. DataItem, loaded in Start from the record matching id, must be present
 * before the player first enters.
 */
using System.Collections;
using System.Collections.Generic;
using System.Threading.Tasks;
using UnityEngine;

public class ActorSpawnPoint : MonoBehaviour
{
    /// <summary>
    /// 数据表id
    /// </summary>
    public int id;

    /// <summary>
    /// Copied from the SphereCollider. Without one it stays 0, so the player only counts as entered
    /// at zero horizontal distance.
    /// </summary>
    private float radiusCollider;

    private SphereCollider collider;

    /// <summary>
    /// 半径
    /// </summary>
    public float radius = 1f;

    /// <summary>
    /// 延时生成时间
    /// </summary>
    public float delayTime = 1f;

    private bool isPlayerEnter;

    private float disPlayer;

    public Target TargetIndicator { get; protected set; }

    private List<ActorComponent> listActor = new List<ActorComponent>();

    private bool isSpawned = false;

    public ReFreshDataItem DataItem { get; private set; }

    private void Awake()
    {
        collider = GetComponent<SphereCollider>();
        if (collider != null)
        {
            radiusCollider = collider.radius;
            // Entry is detected by the distance check in FixedUpdate, so the collider only
            // supplies its radius.
            collider.enabled = false;
        }

        // Requires a child named TargetPoint that has a Target component; InGround then places it.
        TargetIndicator = transform.Find("TargetPoint").GetComponent<Target>();
        InGround();
    }

    /// <summary>
    /// 在地面是吧。。。
    /// </summary>
    public void InGround()
    {
        RaycastHit hit;
        Ray ray = new Ray(transform.position, -transform.up);
        // If the downward ray hits nothing, the indicator keeps its position. Otherwise it sits
        // 0.3 above the hit point, at this spawn point's x and z.
        if (Physics.Raycast(ray, out hit))
        {
            TargetIndicator.transform.position = new Vector3(transform.position.x, hit.point.y + 0.3f,
                transform.position.z);
        }
    }

    private void Start()
    {
        InitData();
    }

    private void InitData()
    {
        DataItem = DataModuleManger.GetDataModule<ReFreshDataModule>().GetItemDataBy(id);
    }

    private void FixedUpdate()
    {
        if (SingletonMono<GameManager>.Instance.Player != null)
        {
            Vector2 pos1 = new Vector2(transform.position.x, transform.position.z);
            Vector2 pos2 = new Vector2(SingletonMono<GameManager>.Instance.Player.transform.position.x, SingletonMono<GameManager>.Instance.Player.transform.position.z);
            disPlayer = (Vector2.Distance(pos1, pos2));
            // isPlayerEnter makes enter and exit fire once per crossing rather than on every
            // physics step.
            if (!isPlayerEnter)
            {
                if (disPlayer <= radiusCollider)
                {
                    OnPlayerEnter();
                    isPlayerEnter = true;
                }
            }
            else
            {
                if (disPlayer > radiusCollider)
                {
                    OnPlayerExit();
                    isPlayerEnter = false;
                }
            }
        }
    }

    private async void OnPlayerEnter()
    {
        // Actors are spawned only on the first entry, one after another because each SpawnActor is
        // awaited. Later entries only repeat the boss check.
        if (!isSpawned)
        {
            isSpawned = true;
            int count = DataItem.DataTemp.TargetNum;
            for (int i = 0; i < count; i++)
            {
                await SpawnActor();
            }
        }

        for (int i = 0; i < listActor.Count; i++)
        {
            if (listActor[i].Actor.DataTemp.Type == (int)EnemyType.BOSS)
            {
                SingletonMono<GameManager>.Instance.SetEnterBossArea(listActor[i]);
                break;
            }
        }
    }

    private void OnDestroy()
    {
        for (int i = 0; i < listActor.Count; i++)
        {
            listActor[i].ActionOnDieEvent -= ActorOnActionOnDieEvent;
            // Pooled when the scene changed; their culling task would show them in the next scene.
            Destroy(listActor[i].gameObject);
        }

        listActor.Clear();
    }

    private void OnPlayerExit()
    {
        for (int i = 0; i < listActor.Count; i++)
        {
            if (listActor[i].Actor.DataTemp.Type == (int)EnemyType.BOSS)
            {
                SingletonMono<GameManager>.Instance.SetEnterBossArea(null);
                break;
            }
        }
    }

    public async Task<ActorComponent> SpawnActor()
    {
        Vector3 pos = transform.position;
        int count = 100;
        // Picks random XZ offsets within radius until the downward ray from the point misses the
        // Rock layer. After 100 retries the last sampled point is used anyway.
        while (true)
        {
            pos = transform.position;
            float x = UnityEngine.Random.Range(-radius, radius);
            pos.x += x;
            float z = UnityEngine.Random.Range(-radius, radius);
            pos.z += z;
            RaycastHit hitInfo;
            Ray ray = new Ray(pos, -transform.up);
            LayerMask mask = LayerMask.GetMask("Rock");
            if (!Physics.Raycast(ray, out hitInfo, 999, mask) || count <= 0)
            {
                break;
            }

            count--;
        }

        ActorDataItem enemyData = DataModuleManger.GetDataModule<ActorDataModule>()
            .GetData(DataItem.DataTemp.TargetID, ActorType.Enemy);
        // With no enemy record, nothing is spawned or tracked and null is returned.
        if (enemyData == null)
        {
            Debug.LogError($"===================刷新点 怪物数据错误 id:{DataItem.DataTemp.TargetID}");
            return null;
        }

        ActorComponent actor = await PoolManager.Spawn<ActorComponent>(enemyData.PrefabName,
            "Prefabs/Animals/", pos, transform);
        await actor.Init(ActorType.Enemy, enemyData);
        // Subscribing to the death event lets ActorOnActionOnDieEvent drop the actor from
        // listActor and start its replacement.
        actor.ActionOnDieEvent += ActorOnActionOnDieEvent;
        listActor.Add(actor);
        return actor;
    }

    /// <summary>
    /// Keeps the live count at TargetNum: each death queues one new spawn after delayTime.
    /// </summary>
    private void ActorOnActionOnDieEvent(ActorComponent actor)
    {
        actor.ActionOnDieEvent -= ActorOnActionOnDieEvent;
        listActor.Remove(actor);
        StartCoroutine(DelaySpawn());
    }

    IEnumerator DelaySpawn()
    {
        yield return new WaitForSeconds(delayTime);
        SpawnActor();
    }

    private void OnDrawGizmos()
    {
        Gizmos.color = Color.red;
        Gizmos.DrawWireSphere(transform.position, radius);
    }
}
