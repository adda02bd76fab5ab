/*
 * Keeps live actors and dead ones still waiting to be eaten or time out in two lists, and raises
 * events on membership changes and deaths. ActorComponent adds itself on Init, moves to the dead
 * list on death, and leaves it through UnRegisterDieActor, which dissolves and despawns the body
 * and, for the player, initialises a new one. It also answers nearest-target queries and toggles
 * the alpha reveal on every enemy.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using UnityEngine;
using UnityEngine.Events;

public class ActorManager
{
    private List<ActorComponent> listActor = new List<ActorComponent>();

    public List<ActorComponent> ListActor => listActor;

    private List<ActorComponent> listDieActor = new List<ActorComponent>();

    /// <summary>
    /// 添加生物
    /// </summary>
    /// <param name="actor"></param>
    public void Register(ActorComponent actor)
    {
        ListActor.Add(actor);
        ActionOnListActorNumChanged?.Invoke();
    }

    /// <summary>
    /// 移除生物
    /// </summary>
    /// <param name="actor"></param>
    public void UnRegister(ActorComponent actor, bool isDie = true)
    {
        // With isDie true, the default, the actor enters the dead list, stops being the selected
        // enemy, and ActionOnActorDie fires; with false it only leaves the live list.
        listActor.Remove(actor);
        ActionOnListActorNumChanged?.Invoke();
        if (isDie)
        {
            RegisterDieActor(actor);
            if (actor.ActorType == ActorType.Enemy 
                && SingletonMono<GameManager>.Instance.NowSelectEnemy != null 
                && SingletonMono<GameManager>.Instance.NowSelectEnemy.Equals(actor))
            {
                SingletonMono<GameManager>.Instance.SetSelectEnemy(null);
            }
            ActionOnActorDie?.Invoke(actor);
        }
    }

    public void Reset()
    {
        listActor.Clear();
        listDieActor.Clear();
    }

    public void RegisterDieActor(ActorComponent actor)
    {
        listDieActor.Add(actor);
    }

    /// <summary>
    /// Clears the eat state tied to this actor, then dissolves it. The object returns to the pool
    /// only when the dissolve ends; players skip the dissolve, and a new player is initialised
    /// before the recovery mask completes.
    /// </summary>
    public void UnRegisterDieActor(ActorComponent actor)
    {
        listDieActor.Remove(actor);
        if (actor.ActorType == ActorType.Player)
        {
            SingletonMono<GameManager>.Instance.Player.AnimationManager.OnBreakEat(false);
        } 
        else if (actor.ActorType == ActorType.Enemy
                 && SingletonMono<GameManager>.Instance.NowEatSelectEnemy != null 
                 && SingletonMono<GameManager>.Instance.NowEatSelectEnemy.Equals(actor))
        {
            SingletonMono<GameManager>.Instance.SetSelectEatEnemy(null);
        }

        actor.ShowDissolveAnim(async () =>
        {
            PoolManager.Despawn(actor.gameObject);
            if (actor.ActorType == ActorType.Player)
            {
                await SingletonMono<GameManager>.Instance.InitPlayer();
                SingleBase<UIManager>.getInstance.GetView<UIRecoveryMask>().RecoveryMaskComplete();
            }
        });
    }

    /// <summary>
    /// 加载生物
    /// </summary>
    /// <param name="prefabName"></param>
    /// <param name="path"></param>
    /// <param name="pos"></param>
    /// <param name="parent"></param>
    /// <returns></returns>
    public async Task<ActorComponent> LoadActor(string prefabName, string path, Vector3 pos,
        Transform parent = null  )
    {
        // 加载预约
        var actor =
            await PoolManager.Spawn<ActorComponent>(prefabName, path, pos, parent);
        var actorData = DataModuleManger.GetDataModule<ActorDataModule>()
            .GetData(SingletonMono<GameManager>.Instance.GameData.CurActorId, ActorType.Player);
        // The spawn is always initialised as the player with the current actor ID's data. Init is
        // not awaited, but its player branch has no await, so it has run by the time this returns.
        actor.Init(ActorType.Player, actorData);
        return actor;
    }

    /// <summary>
    /// 获取最近的目标
    /// </summary>
    public bool GetNearestDistanceActor(Transform self, out ActorComponent findActor,
        float range = -1,
        float angle = 360,
        ActorType actorType = ActorType.Enemy, bool isDie = false, bool isaaa = false)
    {
        // Scans one list for the closest actor of actorType other than self. A range of -1 means
        // no limit; angle is the full cone width, so 90 accepts targets within 45 degrees of
        // forward. A cacheDistance of -1 marks that nothing is found yet.
        Vector3 position = self.position;
        float mDistance = 0;
        float cacheDistance = -1;
        findActor = null;

        Vector3 forward = self.forward;

        List<ActorComponent> list = null;

        if (isDie)
        {
            list = listDieActor;
        }
        else
        {
            list = listActor;
        }

        for (int i = 0; i < list.Count; i++)
        {
            // 自身不管
            if (self.Equals(list[i].transform))
                continue;
            if (list[i].ActorType != actorType)
            {
                continue;
            }

            mDistance = (position - list[i].transform.position).magnitude;

            if (range != -1 && mDistance > range)
                continue;

            // Only strictly nearer candidates replace the best, so ties keep the earlier entry,
            // and farther ones skip the angle test.
            if (mDistance >= cacheDistance && cacheDistance != -1)
                continue;

            if (Vector3.Angle((list[i].transform.position - self.position).normalized, forward) > angle * 0.50f)
            {
                continue;
            }

            cacheDistance = mDistance;
            findActor = list[i];
        }

        return findActor != null;
    }


    private List<Transform> listAlphaEffect = new List<Transform>();
    /// <summary>
    /// Each enemy gets the alpha material and a parented effect, tracked so CloseAllAlphaEffect can
    /// return it to the pool.
    /// </summary>
    public async void ShowAllAlphaEffect()
    {
        // A copy: actors may register, unregister or die while a spawn is awaited.
        foreach (var actor in ListActor.ToArray())
        {
            if (actor.ActorType == ActorType.Enemy)
            {
                actor.ShowAlphaEffect();
                var temp = await PoolManager.Spawn<Transform>("Zhencha", "Effect/");
                temp.parent = actor.transform;
                temp.localPosition = Vector3.zero;
                listAlphaEffect.Add(temp);
            }
        }
    }

    public void CloseAllAlphaEffect()
    {
        // Restores materials on every live actor, not only enemies.
        foreach (var actor in ListActor)
        {
            actor.CloseAlphaEffect();
        }
        foreach (var effect in listAlphaEffect)
        {
            PoolManager.Despawn(effect.gameObject);
        }
        listAlphaEffect.Clear();
    }
    
    public event Action ActionOnListActorNumChanged;
    public event Action<ActorComponent> ActionOnActorDie;

    /// <summary>
    /// First player in the live list, or null while none is registered, as between the player's
    /// death and its new instance.
    /// </summary>
    public ActorComponent GetPlayer
    {
        get
        {
            for (var i = 0; i < listActor.Count; i++)
            {
                if (listActor[i].ActorType == ActorType.Player)
                {
                    return listActor[i];
                }
            }

            return null;
        }
    }
}
