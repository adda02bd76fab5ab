/*
 * Checks the start of a run in two ways. The first boot must reach scene Game with the HUD showing
 * a full-health level-1 wolf and no exceptions or errors logged. Calling StartGame a second time
 * must keep what the first run earned.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class StartTests : GameTest
{
    [Fact]
    public void StartReachesTheHudWithThePlayersStats()
    {
        StartGame();
        var log = Host.DrainLog();
        Assert.Contains("[analytics] EnterGame ", log);
        Assert.DoesNotContain(log, l => l.StartsWith("[exception]") || l.StartsWith("[error]"));
        Assert.Equal("Game", SceneManager.GetActiveScene().name);
        var screen = Screen();
        foreach (var s in new[] { "picHead [Head_Wolf]", "lblName \"灰狼\"", "lblLevel \"1\"", "picHpSlider [UI_Hp 1.00]", "lblHp \"100/100\"",
            "picEnergySlider [UI_Energy 1.00]", "lblEnergy \"100/100\"", "picExpSlider [UI_Exp 0.00]", "LblGold \"0\"" })
        {
            Assert.Contains(s, screen);
        }
    }

    [Fact]
    public void RestartKeepsGoldLevelSkillsTaskAndGuide()
    {
        StartGame();
        Run("click btnSkip");
        GM.GameData.AddGold(120);
        // 60 exp is 50 for level 2 plus 10 carried over; level 2 also brings skill 5 and opens
        // slot 0, and the restart must keep all of it.
        GM.AddPlayerExp(60);
        int task = GM.GameTaskManager.TaskData.ID;

        StartGame();
        var screen = Screen();
        Assert.Contains("LblGold \"120\"", screen);
        Assert.Contains("lblLevel \"2\"", screen);
        Assert.Equal(10, PlayerActor.CurExp);
        Assert.True(GM.SkillManager.ContainsSkill(5) && GM.SkillManager.IsSlotOpened(0));
        Assert.Equal(task, GM.GameTaskManager.TaskData.ID);
        // The guide skipped in the first run does not appear again.
        Assert.DoesNotContain("UIGuideView", screen);
    }
}
