/*
 * End-to-end checks of the HUD and of the game rules. Each case boots the game through GameTest
 * and drives it with text commands given to Run, such as click by object name, wait in seconds,
 * joystick x y and tap x y. It then asserts on the text that Screen returns, where an object's
 * name is followed by its label in quotes or its sprite in brackets. A second StartGame inside one
 * case boots again on the same save folder, so whatever it asserts must have come back from the
 * save.
 */
using System.Linq;
using Newtonsoft.Json;
using UnityEngine;
using Xunit;

public class HudTests : GameTest
{
    /// <summary>
    /// Shows a popup through the manager directly, without a click, so that two calls in a row
    /// exercise its queue.
    /// </summary>
    static void Box(PopupBoxType type, string title) => PopupBoxManager.Show(new PopupBoxData { PopupBoxType = type, title = title });

    [Fact]
    public void SettingsGroupSwitchesSoundAndVibrationAndKeepsThem()
    {
        StartGame();
        Run("click btnSkip");
        // The settings group starts closed; only btnSetting opens it.
        Assert.DoesNotContain("btnSound", Screen());
        Run("click btnSetting");
        Assert.Contains("on [UI_Sound_on]", Screen());
        Assert.Contains("[music] paused BGM", Run("click btnSound"));
        Run("click btnVibration");
        var screen = Screen();
        Assert.Contains("off [UI_Sound_off]", screen);
        Assert.Contains("off [UI_Vibrate_off]", screen);
        Run("click btnSetting");
        // The half-second wait gives the group time to close before the check.
        Run("wait 0.5");
        Assert.DoesNotContain("btnSound", Screen());

        // Boots again on the same save folder, so both switches must be read back as off from the
        // save.
        StartGame();
        Assert.False(SoundManager.getInstance.IsSound || SoundManager.getInstance.IsVibrate);
    }

    [Fact]
    public void GoldButtonOffersAVideoForFiveHundredGold()
    {
        StartGame();
        Run("click btnSkip");
        Run("click BtnGold");
        Assert.Contains("lblInfo \"观看视频获得一大笔金币\"", Screen());
        Run("click btnNo");
        // Declining leaves gold at 0, its value in the fresh save folder.
        Assert.Equal(0, GM.GameData.Gold);
        Run("click BtnGold");
        var log = Run("click btnYes");
        Assert.Contains("[analytics] AD_AdAddGoldNum_success ", log);
        Assert.Contains("LblGold \"500\"", Screen());
    }

    [Fact]
    public void PopupsQueueAndTipsCloseThemselves()
    {
        StartGame();
        Run("click btnSkip");
        Box(PopupBoxType.Yes, "first");
        Box(PopupBoxType.YesOrNo, "second");
        Assert.Contains("lblTitle \"first\"", Screen());
        // The second popup is held back while the first is shown. It appears only after btnYes
        // closes the first, and btnNo on it leaves no popup title.
        Assert.DoesNotContain("second", Screen());
        Run("click btnYes");
        Assert.Contains("lblTitle \"second\"", Screen());
        Run("click btnNo");
        Assert.DoesNotContain("lblTitle", Screen());

        PopupBoxManager.ShowTip("tip");
        Assert.Contains("lblText \"tip\"", Screen());
        Run("wait 1");
        PopupBoxManager.ShowTip("second tip");
        // The second tip came 1 s after the first and this check runs 0.9 s later, 1.9 s after the
        // first. After the following 2 s wait, 3.9 s in, no text containing tip is left.
        Run("wait 0.9");
        Assert.Contains("lblText \"second tip\"", Screen());
        Run("wait 2");
        Assert.DoesNotContain("tip", Screen());
    }

    [Fact]
    public void GuideAdvancesThroughItsStepsAndUnlocksItsFunction()
    {
        StartGame();
        Assert.Contains("lblTalk \"拖动摇杆移动\"", Screen());
        Run("joystick 0 1");
        // Pushing the stick up and then releasing it completes the move step.
        Run("joystick 0 0");
        Assert.Contains("lblTalk \"点击攻击按钮攻击附近的猎物\"", Screen());
        // While the guide points at the attack button, the mask swallows other clicks, so the talk
        // text stays the same.
        Assert.Contains("blocked by GroupMask", Run("click btnJump"));
        Assert.Contains("点击攻击按钮", Screen());
        Run("click btnAttack");
        Assert.Contains("lblTalk \"点击头像查看你的属性\"", Screen());
        Run("wait 1");
        Run("tap 960 540");
        Assert.DoesNotContain("UIGuideView", Screen());
        // Finishing the guide unlocks function 4, and the reboot below must not show the guide
        // again.
        Assert.True(GM.GameData.IsFunctionUnlock(4));

        StartGame();
        Assert.DoesNotContain("UIGuideView", Screen());
    }

    [Fact]
    public void KillsAdvanceTheTaskAndCompletingItPaysAndPicksTheNext()
    {
        StartGame();
        Run("click btnSkip");
        Run("joystick 0 1");
        Run("wait 3");
        Run("joystick 0 0");
        // This relies on the three-second walk leaving at least three enemies in the actor list;
        // fewer would make the indexing throw.
        var rabbits = GM.ActorManager.ListActor.Where(a => a.ActorType == ActorType.Enemy).ToList();
        rabbits[0].Actor.OnHit(PlayerActor, 1000);
        Assert.Contains("txtItemInfo \"击杀兔子 1/3\"", Screen());
        rabbits[1].Actor.OnHit(PlayerActor, 1000);
        rabbits[2].Actor.OnHit(PlayerActor, 1000);
        var screen = Screen();
        Assert.Equal((100, 3), (GM.GameData.Gold, GM.GameData.GetKillEnemyNum(101)));
        Assert.Contains("lblTitle \"您获得了：\"", screen);
        // After the third kill the finished task paid 100 gold and the next task's two goals start
        // at zero.
        Assert.Contains("txtItemInfo \"击杀兔子 0/2\"", screen);
        Assert.Contains("txtItemInfo \"击杀野猪 0/1\"", screen);
    }

    [Fact]
    public void RadarMarksTaskTargetsAndFindTracksTheirSpawnPointUntilArrival()
    {
        StartGame();
        Run("click btnSkip");
        Run("click btnFind");
        // The first two clicks leave no tracking state and the third shows it, so each click
        // switches tracking.
        Run("click btnFind");
        Assert.DoesNotContain("picFindState", Screen());
        Run("click btnFind");
        Assert.Contains("picFindState", Screen());
        Run("joystick 0 1");
        string screen = "";
        // This allows at most 20 half-second waits, 10 s of game time, to reach the spawn point.
        for (int i = 0; i < 20 && !screen.Contains("您已抵达追踪位置"); i++)
        {
            Run("wait 0.5");
            screen = Screen();
        }
        Assert.Contains("lblText \"您已抵达追踪位置\"", screen);
        Assert.DoesNotContain("picFindState", screen);
        // Splitting on the marker gives one more piece than it has matches, so this counts three
        // enemy marks.
        Assert.Equal(3, screen.Split("picEnemy [UI_TaskIcon]").Length - 1);
    }

    [Fact]
    public void HudShowsFloatingNumbersTheLevelUpGroupAndTheHitEffect()
    {
        StartGame();
        Run("click btnSkip");
        // 60 experience takes the player from level 1 to 2.
        GM.AddPlayerExp(60);
        var screen = Screen();
        Assert.Contains("lblExpText \"+60 经验\"", screen);
        Assert.Contains("picLevelUp", screen);
        Assert.Contains("lblLevel \"2\"", screen);
        PlayerActor.OnAddHp(-100, AddHpType.Hit);
        screen = Screen();
        Assert.Contains("lblBloodReduceText \"-100 生命\"", screen);
        Assert.Contains("picHitEffect", screen);
        Run("wait 2");
        Assert.DoesNotContain("lblExpText", Screen());
        Assert.DoesNotContain("picLevelUp", Screen());

        GM.AddPlayerExp(10);
        Run("click picPlayerHeadBg");
        Run("wait 0.5");
        GM.AddPlayerExp(10);
        // Adding experience while the player view from the head picture is open must not log an
        // exception.
        Assert.DoesNotContain("[exception]", Run("wait 0.1"));
    }

    [Fact]
    public void TogglesSwapTheirPicturesAndClickTheButtonSound()
    {
        StartGame();
        Run("click btnSkip");
        Assert.Contains("picRun [UI_Run_off]", Screen());
        Assert.Contains("[sound] Button", Run("click togRun"));
        Run("click togLock");
        var screen = Screen();
        Assert.Contains("picRun [UI_Run_on]", screen);
        Assert.Contains("on [UI_Lock_on]", screen);
        Assert.Contains("lblVersion \"GVersion:", screen);
    }

    // Rules

    [Fact]
    public void GameDataSaveLoadsBackEveryField()
    {
        StartGame();
        var data = GM.GameData;
        data.AddGold(30);
        data.OnAddSkillPoint(2);
        data.AddItemAccessories(3);
        data.AddHomeEnemy(102);
        data.AddHandBookTaskComplate(101, 1);
        data.AddNumGift();
        data.UnlockFunction(2);
        // Experience goes onto the actor, and the JSON below must carry it back out through
        // OnDeserializable.
        PlayerActor.OnAddExp(20, AddExpType.Reward);
        data.OnSerializable();
        var back = JsonConvert.DeserializeObject<GameData>(PlayerPrefsTools.GetData("GameDataJson"));
        Assert.Equal((30, 2, 1), (back.Gold, back.SkillPoint, back.GetNumGift()));
        Assert.True(back.ContainsItemAccessories(3) && back.HasHandBookTask(101, 1) && back.IsFunctionUnlock(2));
        // Only the handbook task entry 1 of enemy 101 was added, so entry 0 must stay unset.
        Assert.False(back.HasHandBookTask(101, 0));
        Assert.True(back.OnDeserializable(out Actor_Player actor));
        Assert.Equal(20, actor.CurExp);
    }

    [Fact]
    public void TaskIsPickedAmongTheHighestLevelNotAboveThePlayers()
    {
        StartGame();
        Assert.Equal(1, GM.GameTaskManager.TaskData.ID);
        // 130 experience lifts the player to level 3, as the next assertion checks.
        PlayerActor.OnAddExp(130, AddExpType.Reward);
        Assert.Equal(3, PlayerActor.Level);
        // Ten fresh managers give the random pick several tries. Every one must pick a task of
        // level 3 whose targets each start at 0 kills.
        for (int i = 0; i < 10; i++)
        {
            var manager = new GameTaskManager();
            manager.Init();
            Assert.Equal(3, manager.TaskData.PlayerLevel);
            Assert.Equal(manager.listTarget.Keys, manager.listTargetNow.Keys);
            Assert.All(manager.listTargetNow.Values, n => Assert.Equal(0, n));
        }
    }

    [Fact]
    public void RedPointsFollowGiftsGoldAndHandBookEats()
    {
        StartGame();
        Run("click btnSkip");
        var red = GM.redPointManager;
        Assert.True(red.GiftHas && !red.ShopHas && !red.HandBookHas);
        for (int i = 0; i < 3; i++)
        {
            GM.GameData.AddNumGift();
        }
        // After three more gifts, triggering the gift check shows no red point, while the start of
        // this case still had the gift flag set.
        red.TriggerGiftRedPoint();
        Assert.DoesNotContain("picRedPoint", Screen());
        GM.GameData.AddGold(100);
        Assert.True(red.ShopHas);
        Assert.Contains("picRedPoint", Screen());

        // This writes a save with two eats of enemy 101 straight into PlayerPrefs. The boot then
        // reads it back, and the handbook flag must be set with no frames run.
        PlayerPrefs.SetString("GameDataJson", "{\"dicEatEnemy\":{\"101\":2}}");
        Boot();
        Assert.True(GM.redPointManager.HandBookHas);
    }
}
