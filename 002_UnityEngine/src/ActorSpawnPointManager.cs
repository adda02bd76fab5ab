/*
 * Tracks every ActorSpawnPoint under this object and runs a toggleable tracker that highlights the
 * spawn point nearest the player for a chosen actor id. SetFindSwitch turns tracking on or off.
 * When it is on, GetSpawnPoint collects the points whose table TargetID matches, and a coroutine
 * re-picks the nearest one every two seconds, enabling only its TargetIndicator. Update ends
 * tracking with a tip once the chosen indicator's distanceFromCamera falls into (0, 10]. Listeners
 * on ActionOnFindTaskChange receive the tracked id, or 0 when tracking stops, and are dropped when
 * the component is disabled.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.SceneManagement;

public class ActorSpawnPointManager : MonoBehaviour
{
    public static ActorSpawnPointManager Instance;
    [Header("箭头间隔")] public float ArrowInterval = 0.3f;
    [Header("显示箭头的范围")] public float DrawArrowRange = 5f;
    [Header("结束距离")] public float StopDistance = 5f;
    [Header("刷新路径时间")] public float FindPathTimeInterval = 0.5f;
    private List<ActorSpawnPoint> ListActorSpawnPoint = new List<ActorSpawnPoint>();
    private List<ActorSpawnPoint> listPoint = new List<ActorSpawnPoint>();
    WaitForSeconds _waitForSeconds = new WaitForSeconds(2f);
    /// <summary>
    /// Reads GameManager's Player on each access, so it needs a player to exist.
    /// </summary>
    private Transform player => SingletonMono<GameManager>.Instance.Player.transform;

    private NavMeshPath navMeshPath;

    public int FindActorSpawnPointID { get; private set; }
    public bool IsFindSwitch { get; private set; } = false;
    public ActorSpawnPoint ActorSpawnPoint { get; private set; }
    public System.Action<int> ActionOnFindTaskChange;

    protected void OnDisable()
    {
        ActionOnFindTaskChange = null;
    }

    /// <summary>
    /// 开启/关闭 寻路功能
    /// </summary>
    /// <param name="actorId"></param>
    /// <param name="isChange">是否强制改变 cd 时改变</param>
    public void SetFindSwitch(int actorId, bool isChange)
    {
        // With isChange false the call acts as a toggle: the same id flips tracking, and a
        // different id switches it on. Example: while tracking id 5, a call with 5 turns tracking
        // off and listeners get 0. With isChange true the current IsFindSwitch is kept, which is
        // why callers set it to false first to force a stop.
        if (!isChange)
        {
            if (actorId == FindActorSpawnPointID)
            {
                IsFindSwitch = !IsFindSwitch;
            }
            else
            {
                IsFindSwitch = true;
            }
        }

        // Stopping the old coroutine first keeps only one nearest-point search running at a time.
        if (_coroGetPoint != null)
        {
            StopCoroutine(_coroGetPoint);
        }

        if (!IsFindSwitch)
        {
            ClearPoint();
            FindActorSpawnPointID = 0;
            ActorSpawnPoint = null;
        }
        else
        {
            refreshTime = FindPathTimeInterval;
            FindActorSpawnPointID = actorId;
            FindSpawnPointPath();
        }

        ActionOnFindTaskChange?.Invoke(FindActorSpawnPointID);
    }

    private Coroutine _coroGetPoint;

    private float dis;

    protected void Update()
    {
        if (IsFindSwitch && ActorSpawnPoint != null)
        {
            dis = ActorSpawnPoint.TargetIndicator.distanceFromCamera;
            // dis must also be above 0, so a value of 0 does not end tracking.
            if (dis <= 10f && dis > 0f)
            {
                IsFindSwitch = false;
                SetFindSwitch(0, true);
                PopupBoxManager.ShowTip("您已抵达追踪位置");
            }
        }
    }

    private float refreshTime = 0f;

    public void GetSpawnPoint(int actorId)
    {
        // In the Home scene the first child spawn point is highlighted directly, without matching
        // the id or starting the periodic search.
        if (SceneManager.GetActiveScene().name == "Home")
        {
            ClearPoint();
            ActorSpawnPoint = ListActorSpawnPoint[0];
            ActorSpawnPoint.TargetIndicator.enabled = true;
            return;
        }

        listPoint.Clear();
        for (int i = 0; i < ListActorSpawnPoint.Count; i++)
        {
            if (ListActorSpawnPoint[i].DataItem.DataTemp.TargetID == actorId)
            {
                listPoint.Add(ListActorSpawnPoint[i]);
            }
        }

        _coroGetPoint = StartCoroutine(GetDisMinPoint());
    }

    IEnumerator GetDisMinPoint()
    {
        while (true)
        {
            ClearPoint();
            Vector3 posPlayer = player.position;
            // Sorting by 3D distance to the player and taking the first entry gives the nearest
            // matching point. With no matches, the previous pick is kept but its indicator stays
            // off.
            ActorSpawnPoint[] points = listPoint.OrderBy(a => Vector3.Distance(posPlayer, a.transform.position))
                .ToArray();
            if (points.Length > 0)
            {
                ActorSpawnPoint = points[0];
                if (ActorSpawnPoint != null)
                {
                    ActorSpawnPoint.TargetIndicator.enabled = true;
                }
            }

            yield return _waitForSeconds;
        }
    }

    protected void Awake()
    {
        Instance = this;
        ListActorSpawnPoint.AddRange(transform.GetComponentsInChildren<ActorSpawnPoint>());
    }

    private float arrowDis = 0;

    private void CheckEnd()
    {
        if (Vector3.Distance(player.position, hit.point) <= StopDistance)
        {
            IsFindSwitch = false;
            SetFindSwitch(0, true);
        }
    }

    protected void ClearPoint()
    {
        if (ActorSpawnPoint != null)
        {
            ActorSpawnPoint.TargetIndicator.enabled = false;
        }
    }

    /// <summary>
    /// 寻路功能
    /// </summary>
    private void FindSpawnPointPath()
    {
        ClearPoint();
        GetSpawnPoint(FindActorSpawnPointID);
    }

    private void OnDrawGizmos()
    {
        if (navMeshPath != null)
        {
            Gizmos.color = Color.red;
            for (int i = 1; i < navMeshPath.corners.Length; i++)
            {
                Gizmos.DrawLine(navMeshPath.corners[i - 1], navMeshPath.corners[i]);
            }
        }
    }

    RaycastHit hit;

    //寻路箭头
    private List<Vector3> listPath = new List<Vector3>();
    List<PathArrow> listPathArrowItem = new List<PathArrow>();

    /// <summary>
    /// Rebuilds the arrow trail. Old arrows are despawned first, then one arrow is placed at the
    /// first kept point, facing the next one. Each later segment gets floor(length / ArrowInterval)
    /// arrows, spaced ArrowInterval apart from its start. Example: a 1.0 segment with interval 0.3
    /// gets arrows at 0.3, 0.6 and 0.9.
    /// </summary>
    async void DrawArrowPath(Vector3[] path)
    {
        SetPathPoint(path);
        ClearArrowPath();
        if (listPath.Count < 2)
        {
            return;
        }

//0开始画箭头
        Vector3 dir = Vector3.zero;
        for (int i = 0; i < listPath.Count; i++)
        {
            if (i == 0)
            {
                dir = (listPath[i + 1] - listPath[i]).normalized;
                PathArrow item = await PoolManager.Spawn<PathArrow>("PathArrow", "Prefabs/GameItem/",
                    Vector3.zero);
                item.SetPosition(listPath[i]);
                item.SetDirection(dir);
                listPathArrowItem.Add(item);
            }
            else
            {
                float distance = (listPath[i] - listPath[i - 1]).magnitude;
                int count = (int)(distance / ArrowInterval);
                dir = (listPath[i] - listPath[i - 1]).normalized;
                for (int j = 0; j < count; j++)
                {
                    PathArrow pathArrow = await PoolManager.Spawn<PathArrow>("PathArrow", "Prefabs/GameItem/",
                        Vector3.zero);
                    pathArrow.SetPosition(listPath[i - 1] + dir * (ArrowInterval * (j + 1)));
                    pathArrow.SetDirection(dir);
                    listPathArrowItem.Add(pathArrow);
                }
            }
        }
    }

    //制定范围的点
    private void SetPathPoint(Vector3[] path)
    {
        listPath.Clear();
        // Keeps the leading corners that lie within DrawArrowRange of the player. At the first
        // corner out of range it stops if two points are already kept. Otherwise it adds one point
        // DrawArrowRange along the next segment's direction from the previous corner and returns.
        // An out-of-range first or last corner breaks with fewer than two points, and then no
        // arrows are drawn.
        if (path.Length < 2)
        {
            return;
        }

        for (int i = 0; i < path.Length; i++)
        {
            arrowDis = (player.position - path[i]).magnitude;
            if (arrowDis <= DrawArrowRange)
            {
                listPath.Add(path[i]);
                continue;
            }

            if (listPath.Count >= 2)
            {
                break;
            }

            if (i + 1 >= path.Length || i - 1 < 0)
            {
                break;
            }

            Vector3 dir = (path[i + 1] - path[i]).normalized;
            listPath.Add(path[i - 1] + dir * (DrawArrowRange));
            return;
        }
    }

    private void ClearArrowPath()
    {
        for (int i = 0; i < listPathArrowItem.Count; i++)
        {
            PoolManager.Despawn(listPathArrowItem[i].gameObject);
        }

        listPathArrowItem.Clear();
    }
}
