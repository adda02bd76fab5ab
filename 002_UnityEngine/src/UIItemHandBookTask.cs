/*
 * Row for one hand-book task that shows its description, its progress toward AchievementNum and
 * its reward, and lets the player claim the reward once. RefreshUI stores the task and entry id
 * that OnBtnMyClick later uses, so it must run before any click. A claim adds the reward, records
 * the task as completed under that id and index, and redraws the row.
 */
using System.Collections.Generic ;
using LocalModels.Bean;
using Newtonsoft.Json ;
using UnityEngine ;
using UnityEngine.UI ;
using Object = UnityEngine.Object;

public class UIItemHandBookTask : UIBase
{
    [UIItem("lblTaskInfo")]
    private Text lblTaskInfo ;
    
    [UIItem("lblTaskProgress")]
    private Text lblTaskProgress ;
    
    [UIItem("lblTaskReward")]
    private Text lblTaskReward ;

    [UIItem("picComplate")]
    private Image picComplate ;
    
    private Button btnMy ;
    
    private HandBookTaskData data ;
    
    private int id;

    protected override void InitView()
    {
        base.InitView();
        btnMy = GetComponent<Button>() ;
        GameTool.SetBtnFunc(btnMy,OnBtnMyClick) ;
    }

    private void OnBtnMyClick()
    {
        var dictionary=new Dictionary<int,(int,int)>();
        // The reward type is the key; the value pairs the reward amount with AchievementId.
        dictionary.Add(data.AchievementReward,(data.AchievementRewardNum,data.AchievementId));

        SingletonMono<GameManager>.Instance.AddResList(dictionary, false) ;
        SingletonMono<GameManager>.Instance.GameData.AddHandBookTaskComplate(id,data.index);
        RefreshUI(data,id);
    }
    
    public void RefreshUIDefult()
    {
        // Unity's bool conversion on the component is false once it is destroyed, so nothing is
        // written to a destroyed row.
        if (btnMy)
        {
            btnMy.interactable = false;
            lblTaskProgress.text = "??";
            lblTaskReward.text = "??";
            lblTaskInfo.text = "???";
            picComplate.gameObject.SetActive(false);
            lblTaskProgress.color = GameTool.HexToColor("CD2020FF");
        }
    }

    public void RefreshUI(HandBookTaskData taskData, int mId)
    {
        if (lblTaskInfo)
        {
            data = taskData;
            id = mId;
            lblTaskInfo.text = data.AchievementDes ;
            int killNum = 0;
            // The counter is chosen by Achievement: kills or eats for mId; any other type leaves
            // progress at 0.
            if (taskData.Achievement == (int)AchievementType.Kill)
            {
                killNum = SingletonMono<GameManager>.Instance.GameData.GetKillEnemyNum(id);
            }else if (taskData.Achievement == (int)AchievementType.Eat)
            {
                killNum = SingletonMono<GameManager>.Instance.GameData.GetEatEnemyNum(id);
            }
        
            picComplate.gameObject.SetActive(false);
            lblTaskProgress.text = $"进度:{killNum}/{taskData.AchievementNum}";
            // The progress colour switches once the count reaches the target, e.g. at 3/3 but not
            // at 2/3.
            if (killNum >= taskData.AchievementNum)
            {
                lblTaskProgress.color = GameTool.HexToColor("92CB3EFF");
            }
            else
            {
                lblTaskProgress.color = GameTool.HexToColor("CD2020FF");
            }

            // A claimed task shows the completed mark and stays locked; otherwise the button is
            // usable only when progress reaches the target.
            if (SingletonMono<GameManager>.Instance.GameData.HasHandBookTask(id,taskData.index))
            {
                btnMy.interactable = false;
                picComplate.gameObject.SetActive(true);
            }else if (killNum >= taskData.AchievementNum)
            {
                btnMy.interactable = true;
            }
            else
            {
                btnMy.interactable = false;
            }

            // Enemy rewards name the unlocked item by AchievementId, accessory rewards leave the
            // reward label as it was, and other rewards show the item name and amount.
            if (taskData.AchievementReward == (int)GameItemType.Enemy)
            {
                lblTaskReward.text = $"家园解锁{GameData.GetGameItemName((GameItemType)taskData.AchievementReward,taskData.AchievementId)}";
            }else if (taskData.AchievementReward == (int)GameItemType.ItemAccessories)
            {
                
            }
            else
            {
                lblTaskReward.text = $"{GameData.GetGameItemName((GameItemType)taskData.AchievementReward,-1)}+{taskData.AchievementRewardNum}";
            }
        }
    }
}
