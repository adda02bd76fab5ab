/*
 * One task line naming an enemy and its kill count, read from the task manager's current and
 * target tables keyed by enemy ID. InitData loads the enemy data and icon and draws the text once.
 * Later task-value events redraw it when the ID matches. A find mark turns on when the spawn-point
 * manager's find event names this enemy, and entering home or going back to the world clears it.
 * The subscriptions made in InitView are removed in OnDestroy.
 */
using UnityEngine;
using UnityEngine.UI;



public class UIItemTask : UIBase
{
    [UIItem("picItemTaskIcon")]
    private Image picIcon;
    
    /// <summary>
    /// 1/1击杀猩猩王0/1
    /// </summary>
    [UIItem("txtItemInfo")]
    private Text txtItemInfo;

    [UIItem("btnFind")]
    private Button btnFind;

    [UIItem("picFindState")]
    private Image picFindState;

    [UIItem("picLine")]
    private Image picLine;

    private bool isFindState;

    private ActorDataItem data;
    
    protected override void InitView()
    {
        base.InitView();
        GameTool.SetBtnFunc(btnFind, OnBtnFindClick);
        SingletonMono<GameManager>.Instance.GameTaskManager.ActionOnTaskValueChanged += InstanceOnActionOnTaskValueChanged;
        SingletonMono<GameManager>.Instance.ActionOnEnterHome += InstanceOnActionOnEnterHome;
        SingletonMono<GameManager>.Instance.ActionOnBackToWorld += InstanceOnActionOnBackToWorld;
        ActorSpawnPointManager.Instance.ActionOnFindTaskChange += ActionOnFindTaskChange;
        // The setter also hides the find mark, so the mark starts hidden.
        IsFindState = false;
    }

    /// <summary>
    /// 重返世界那么设置的
    /// </summary>
    private void InstanceOnActionOnBackToWorld()
    {
        ActorSpawnPointManager.Instance.ActionOnFindTaskChange += ActionOnFindTaskChange;
        IsFindState = false;
    }

    private void InstanceOnActionOnEnterHome()
    {
        ActorSpawnPointManager.Instance.ActionOnFindTaskChange += ActionOnFindTaskChange;
        IsFindState = false;
    }

    private void OnDestroy()
    {
        SingletonMono<GameManager>.Instance.GameTaskManager.ActionOnTaskValueChanged -= InstanceOnActionOnTaskValueChanged;
        SingletonMono<GameManager>.Instance.ActionOnEnterHome -= InstanceOnActionOnEnterHome;
        SingletonMono<GameManager>.Instance.ActionOnBackToWorld -= InstanceOnActionOnBackToWorld;
        if (ActorSpawnPointManager.Instance != null)
        {
            ActorSpawnPointManager.Instance.ActionOnFindTaskChange -= ActionOnFindTaskChange;
        }
    }


    public bool IsFindState
    {
        get => isFindState;

        // The private setter keeps the flag and the mark's visibility in step.
        private set
        {
            isFindState = value;
            picFindState.gameObject.SetActive(value);
        }
    }

    private void ActionOnFindTaskChange(int actorId)
    {
        // Only the matching line turns on; every other line turns off.
        IsFindState = data.ID == actorId;
    }

    /// <summary>
    /// num is not read; both counts come from GameTaskManager by ID.
    /// </summary>
    private void InstanceOnActionOnTaskValueChanged(int id, int num)
    {
        if (id == data.ID)
        {
            //1/1击杀猩猩王0/1
            int taskCurrentValue =
                SingletonMono<GameManager>.Instance.GameTaskManager.listTargetNow[id];
            int taskTargetValue =
                SingletonMono<GameManager>.Instance.GameTaskManager.listTarget[id];

            // A finished task shows the line image, one colour and target/target. An open task
            // shows the kill wording, another colour and current/target; for example, 2 of 5 reads
            // 2/5.
            picLine.gameObject.SetActive(taskCurrentValue>=taskTargetValue);
            
            // A finished task shows the target on both sides, so 6 kills against a target of 5
            // reads 5/5.
            if (taskCurrentValue >= taskTargetValue)
            {
                if (data.Type == (int)EnemyType.BOSS)
                {
                    txtItemInfo.text = $"BOSS {data.Name} {taskTargetValue}/{taskTargetValue}";
                }
                else
                {
                    txtItemInfo.text = $"{data.Name} {taskTargetValue}/{taskTargetValue}";
                }
                txtItemInfo.color = GameTool.HexToColor("8E8E8EFF");
            }
            else
            {
                if (data.Type == (int)EnemyType.BOSS)
                {
                    txtItemInfo.text = $"击杀BOSS {data.Name} {taskCurrentValue}/{taskTargetValue}";
                }
                else
                {
                    txtItemInfo.text = $"击杀{data.Name} {taskCurrentValue}/{taskTargetValue}";
                }
                txtItemInfo.color = GameTool.HexToColor("FF8600FF");
            }
        }
    }

   

    
    public async void InitData(int id)
    {
        data = DataModuleManger.GetDataModule<ActorDataModule>().GetData(id, ActorType.Enemy);
        var spriteAtlas = await ResourcesManager.GetSpriteAtlas("UIAtlas");
        picIcon.sprite = spriteAtlas.GetSprite(data.Icon);

        // Draws the count text after the icon loads; the 0 passed is ignored by the handler.
        InstanceOnActionOnTaskValueChanged(id,0);
    }

    private void OnBtnFindClick()
    {
        ActorSpawnPointManager.Instance.SetFindSwitch(data.ID,false);
    }
}
