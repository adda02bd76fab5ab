/*
 * Value struct holding one handbook task row: an index, achievement fields, reward fields and a
 * description.
 */
using UnityEngine;
using UnityEngine.UI;

public struct HandBookTaskData
{
    public int index;
    public int Achievement; //成就
    public int AchievementNum;
    public int AchievementReward;
    public int AchievementRewardNum;
    public string AchievementDes;
    public int AchievementId;
}
