using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Fixed game settings.
/// </summary>
public static class GameConfig
{
    /// <summary>Player level that opens each skill slot (index = slot id); slots 3 and 4 are open from the start.</summary>
    public static int[] SkillSlotOpenCondition = { 2, 4, 6, 1, 1 };

    /// <summary>Skill points a video gives: from [0] up to, not including, [1].</summary>
    public static int[] VideoRewardSkillPointNum = { 1, 4 };

    public static string SpriteSkillLockName = "UI_JNENG_suo_01";

    /// <summary>Name colour of each skin quality, RRGGBBAA.</summary>
    public static Dictionary<Quality, string> DicQualitColor = new Dictionary<Quality, string>
    {
        { Quality.Normal, "FFFFFFFF" },
        { Quality.Senior, "92CB3EFF" },
        { Quality.Epic, "3E8BCBFF" },
        { Quality.Legend, "FF8600FF" },
    };

    public static WaitForEndOfFrame WaitForEndOfFrame = new WaitForEndOfFrame();
}
