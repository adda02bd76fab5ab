/*
 * Tracks one kill task at a time. Init subscribes to actor deaths and picks a task if none is
 * held. Each death of an enemy that is still short of its target count raises that count. Once
 * every target is met, the task pays its rewards and a new one is picked. The object is saved to
 * PlayerPrefs after each counted kill.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;

/// <summary>
/// The current kill task from Task_Item: counts target kills, grants the rewards and picks the next
/// task. Saved as JSON in PlayerPrefs "GameTaskJson".
/// </summary>
[JsonObject(MemberSerialization.OptIn)]
public class GameTaskManager
{
    [JsonProperty] private int taskId;
    //目标Id 需要数量
    [JsonProperty] public Dictionary<int, int> listTarget = new Dictionary<int, int>();
    //目标Id 当前数量
    [JsonProperty] public Dictionary<int, int> listTargetNow = new Dictionary<int, int>();

    public event Action<int, int> ActionOnTaskValueChanged;
    public event Action ActionOnTaskChanged;

    public Task_Item TaskData => DataModuleManger.localModelManager.GetTask_ItemModelInstance().GetElementById(taskId);

    public void Init()
    {
        SingletonMono<GameManager>.Instance.ActorManager.ActionOnActorDie += OnActorDie;
        // A zero taskId means no task is held yet; a loaded manager keeps its task and counts.
        if (taskId == 0)
        {
            NextTask();
        }
    }

    public bool IsTaskActor(int actorId)
    {
        // Kills beyond the required number are ignored.
        return listTarget.ContainsKey(actorId) && listTargetNow[actorId] < listTarget[actorId];
    }

    public void OnSerializable()
    {
        PlayerPrefsTools.SetData(PlayerPrefsKey.GameTaskJson, JsonConvert.SerializeObject(this));
    }

    private void OnActorDie(ActorComponent actor)
    {
        int id = actor.Actor.DataTemp.ID;
        if (actor.ActorType != ActorType.Enemy || !IsTaskActor(id))
        {
            return;
        }
        listTargetNow[id]++;
        ActionOnTaskValueChanged?.Invoke(id, listTargetNow[id]);
        // This check runs after the event, so listeners see the final count before the task is
        // replaced.
        if (listTarget.All(x => listTargetNow[x.Key] >= x.Value))
        {
            CompleteTask();
        }
        OnSerializable();
    }

    private void CompleteTask()
    {
        // 完成任务: ReawardID holds GameItemType ids, RewardNum the amounts
        var task = TaskData;
        GameTool.SplitListInfo(task.ReawardID, ',', out List<int> rewardTypes);
        GameTool.SplitListInfo(task.RewardNum, ',', out List<int> rewardNums);
        var dicRes = new Dictionary<int, (int, int)>();
        for (int i = 0; i < rewardTypes.Count; i++)
        {
            // The reward lists are parallel by index: ReawardID "1,3" with RewardNum "50,2" gives
            // {1:(50,0), 3:(2,0)}.
            dicRes[rewardTypes[i]] = (rewardNums[i], 0);
        }
        SingletonMono<GameManager>.Instance.AddResList(dicRes, true);
        // The next task is picked before ActionOnTaskChanged, so listeners read the new task.
        NextTask();
        ActionOnTaskChanged?.Invoke();
    }

    /// <summary>
    /// Picks by Weight among the tasks of the highest PlayerLevel not above the player's level.
    /// </summary>
    private void NextTask()
    {
        int level = SingletonMono<GameManager>.Instance.Player.Actor.Level;
        var list = DataModuleManger.localModelManager.GetTask_ItemModelInstance().GetAllElements()
            .Where(x => x.PlayerLevel <= level).ToList();
        int taskLevel = list.Max(x => x.PlayerLevel);
        list = list.FindAll(x => x.PlayerLevel == taskLevel);
        int roll = UnityEngine.Random.Range(0, list.Sum(x => x.Weight));
        // roll lies in [0, total weight), and each weight is subtracted until roll goes negative;
        // weights 3,5,2 with roll 4 give 1, then -4, so the second task is chosen.
        var task = list.Find(x => (roll -= x.Weight) < 0);

        taskId = task.ID;
        listTarget.Clear();
        listTargetNow.Clear();
        GameTool.SplitListInfo(task.TargetID, ',', out List<int> targetIds);
        GameTool.SplitListInfo(task.TargetNum, ',', out List<int> targetNums);
        for (int i = 0; i < targetIds.Count; i++)
        {
            listTarget[targetIds[i]] = targetNums[i];
            listTargetNow[targetIds[i]] = 0;
        }
    }
}
