/*
 * Drives the player info screen and the HUD skill slots through typed UI commands inherited from
 * GameTest (click, drag, slider, page, wait). It then checks three things: the rendered screen
 * text, the log that Run returns, and game state reached through GM and PlayerActor. Most tests
 * start with Open, which leaves the skill tab showing; others call StartGame themselves so they
 * can change state on the HUD first. Boot followed by Host.Wait(4) restarts the game, so a test
 * can check what was saved. Screen assertions match exact multi-line fragments, so element order
 * and indentation in the screen dump are part of each check.
 */
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// The player info screen from the HUD's head button and its tabs: skills (HUD slots, skill points, the skill tree),
/// shop, skins, handbook, sign-in and options.
/// </summary>
public class PlayerInfoTests : GameTest
{
    /// <summary>
    /// Expression-bodied, so each use reads GM.SkillManager anew instead of a value captured when
    /// the test began.
    /// </summary>
    SkillManager Skills => GM.SkillManager;

    /// <summary>Boots, skips the guide and opens the player info screen (skill tab).</summary>
    void Open()
    {
        StartGame();
        Run("click btnSkip");
        Run("click picPlayerHeadBg");
    }

    /// <summary>Raises the player to level 2 and closes the level-up ad box (shown after a wall-clock delay).</summary>
    void LevelTwo()
    {
        // 50 exp is exactly what level 1 needs (the header later reads 20 / 50 at 20 exp), so the
        // player lands on level 2 with 0 exp left over.
        PlayerActor.OnAddExp(50, AddExpType.Reward);
        // WaitUntil polls instead of advancing game time, because the box waits on a wall-clock
        // delay that Host.Wait does not shorten.
        WaitUntil(() => Screen().Contains("== UIAdTriggerBoxView"));
        Run("click UIAdTriggerBoxView(Clone)/btnClose");
    }

    /// <summary>
    /// Kills n rabbits (enemy data ID 101) one at a time; putting the player at z 11 each round
    /// keeps the rabbit spawn point filled, and the 0.2 s waits let spawning and death handling
    /// run.
    /// </summary>
    void KillRabbits(int n)
    {
        for (int i = 0; i < n; i++)
        {
            GM.Player.transform.position = new Vector3(0, 0, 11);
            Host.Wait(0.2f);
            // Linq First throws if no living rabbit has spawned yet, which fails the test at this
            // line.
            var rabbit = GM.ActorManager.ListActor.First(a => a.ActorType == ActorType.Enemy && a.Actor.DataTemp.ID == 101 && !a.Actor.IsDie);
            // 9999 is far above a rabbit's 45 max hp, so one hit always kills.
            rabbit.Actor.OnHit(PlayerActor, 9999);
            Host.Wait(0.2f);
        }
    }

    [Fact]
    public void HudSlotsCastWithCooldownAndExplainLockedOrEmptySlots()
    {
        StartGame();
        Run("click btnSkip");
        // Slot 3 already holds skill 10 at the start; casting it costs 10 energy, taking 100 to
        // 90.
        Assert.Contains("[sound] StartRun", Run("click btnSkillSlot3"));
        Assert.Equal(90, PlayerActor.CurEnergy);
        // Matches is used because the cooldown fraction right after the cast depends on the frames
        // elapsed, so only its first digit, 0.9, is fixed.
        Assert.Matches(@"btnSkillSlot3 \[UI_JNENG_di\] \(button, disabled\)\n  picSkillIcon \[Skill_10\]\n  picSlider \[UI_JNENG_cd 0\.9", Screen());
        // A second click during the cooldown is ignored, so energy stays at 90.
        Run("click btnSkillSlot3");
        Assert.Equal(90, PlayerActor.CurEnergy);
        // After 8 s the cooldown slider is at 0.00 and the button is enabled again.
        Run("wait 8");
        Assert.Contains("btnSkillSlot3 [UI_JNENG_di] (button)\n  picSkillIcon [Skill_10]\n  picSlider [UI_JNENG_cd 0.00]", Screen());

        // Below level 2 slot 0 is locked and only shows a toast; after LevelTwo it opens but is
        // empty, so the same click shows a different toast.
        Run("click btnSkillSlot0");
        Assert.Contains("lblText \"技能槽2级后解锁\"", Screen());
        LevelTwo();
        Run("click btnSkillSlot0");
        Assert.Contains("lblText \"请先装备技能！\"", Screen());
    }

    [Fact]
    public void HudSlotsCastJumpRestoreHealthAndAttackSkills()
    {
        StartGame();
        Run("click btnSkip");
        // Each call fills one level's requirement (50, 80, then 120), taking the player to level 4
        // so slots 0 and 1 can be equipped.
        PlayerActor.OnAddExp(50, AddExpType.Reward);
        PlayerActor.OnAddExp(80, AddExpType.Reward);
        PlayerActor.OnAddExp(120, AddExpType.Reward);
        // Equips by skill id: 6 into slot 0 and 20 into slot 1.
        Skills.ChangeEquipSlot(0, 6);
        Skills.ChangeEquipSlot(1, 20);
        // The 100 hp loss leaves room for the heal to show in CurHp.
        PlayerActor.OnAddHp(-100, AddHpType.Hit);
        int hp = PlayerActor.CurHp, energy = PlayerActor.CurEnergy;
        Assert.Contains("[sound] RestoreHealth", Run("click btnSkillSlot0"));
        // The restore adds MaxHp / 2 in integer division, so an odd MaxHp rounds down.
        Assert.Equal(hp + PlayerActor.MaxHp / 2, PlayerActor.CurHp);
        Assert.Contains("释放了技能 id:20", Run("click btnSkillSlot1"));
        Run("wait 1.5");
        // Slot 4 casts a jump; 0.3 s later the player is above y 1.
        Run("click btnSkillSlot4");
        Run("wait 0.3");
        Assert.True(GM.Player.transform.position.y > 1);
        // The three casts together cost 20 + 10 + 5 = 35 energy.
        Assert.Equal(energy - 20 - 10 - 5, PlayerActor.CurEnergy);
    }

    [Fact]
    public void SkillPointRowsLevelSkillsWithPointsFromAVideo()
    {
        Open();
        // With no skill points the level-up button only shows a toast, and the skill tab has no
        // red dot.
        Run("click SkillPoint (1)/btnSkillLevelUp");
        Assert.Contains("lblText \"技能点数不足！\"", Screen());
        Assert.DoesNotContain("picRedPointSkill", Screen());
        // The video grants a random number of points, checked as 1 to 3; any points make red dots
        // appear on the tab and on each level-up button.
        Run("click btnVideo");
        Run("click btnYes");
        int points = GM.GameData.SkillPoint;
        Assert.InRange(points, 1, 3);
        Assert.Contains("picRedPointSkill", Screen());
        Assert.Contains("btnSkillLevelUp [UI_btn_levelup] (button)\n  RedPoint", Screen());
        // Levelling row 1 spends one point: max hp reads 120, the remaining count drops to points
        // - 1, and the row's bar at Lv.2 reads 0.40.
        Run("click SkillPoint (1)/btnSkillLevelUp");
        var screen = Screen();
        Assert.Contains("lblHpValue \"生命上限 : 120\"", screen);
        Assert.Contains($"lblSkillPointCount \"剩余技能点数:{points - 1}\"", screen);
        Assert.Contains("lblSkillLevel \"Lv.2\"\n  picSkillValueSlider [UI_SkillBar 0.40]", screen);
        Assert.Contains("lblTitle \"技能升级：生命强化\"", screen);
    }

    [Fact]
    public void SkillTreeShowsCardsAndDragEquipsIntoOpenSlotsForTheHud()
    {
        StartGame();
        Run("click btnSkip");
        LevelTwo();
        Run("click picPlayerHeadBg");
        Run("click GroupTab/togSkill");
        // Clicking an assist card opens its detail card, while the tree keeps showing the skill
        // names.
        Run("click GroupAssistSkill/UIItemSkill1");
        var screen = Screen();
        Assert.Contains("lblSkillName \"恢复\"\n  lblLevelInfo \"开启等级3\"\n  lblCD \"冷却时间:30秒\"\n  lblUsePower \"能量消耗:20点\"", screen);
        Assert.Contains("lblInfo \"鹰眼\"", screen);

        // At level 2 only slot 0 is open, so dropping on slot 1 is refused with a toast and
        // nothing is equipped.
        Run("drag GroupAssistSkill/UIItemSkill0 UIItemSkillSlot1");
        Assert.Contains("lblText \"技能槽未开启,无法装备技能\"", Screen());
        // Dropping card 0 (skill 5) on slot 0 equips it; the tree slot and, after closing, the HUD
        // slot both show Skill_5.
        Run("drag GroupAssistSkill/UIItemSkill0 UIItemSkillSlot0");
        Assert.Equal(5, Skills.SlotEquipId(0));
        Assert.Contains("btnSkillSlot [Skill_5]", Screen());

        Run("click btnClose");
        // The half-second wait lets the view switch back before the HUD is read.
        Run("wait 0.5");
        Assert.Contains("btnSkillSlot0 [UI_JNENG_di] (button)\n  picSkillIcon [Skill_5]", Screen());
        int energy = PlayerActor.CurEnergy;
        // Casting skill 5 costs 10 energy and starts slot 0's cooldown, which the next drag runs
        // into.
        Assert.Contains("[sound] Hawkeye", Run("click btnSkillSlot0"));
        Assert.Equal(energy - 10, PlayerActor.CurEnergy);

        Run("click picPlayerHeadBg");
        Run("click GroupTab/togSkill");
        // Equipping into a slot whose cooldown is running is refused, and skill 5 keeps its
        // equipped marker.
        Run("drag GroupAttackSkill/UIItemSkill0 UIItemSkillSlot0");
        Assert.Contains("lblText \"技能槽正在CD中,无法装备技能\"", Screen());
        Assert.Contains("lblInfo \"鹰眼\"\n  picEquip", Screen());
        // Clicking the slot reveals the unload button; unloading sets the slot's id to -1, removes
        // the marker and hides the button.
        Run("click UIItemSkillSlot0/btnSkillSlot");
        Run("click btnSkillSlotUnload");
        Assert.Equal(-1, Skills.SlotEquipId(0));
        Assert.DoesNotContain("lblInfo \"鹰眼\"\n  picEquip", Screen());
        Assert.DoesNotContain("btnSkillSlotUnload", Screen());
        Run("click btnClose");
        // After the 20 s wait the unloaded slot answers with the same empty-slot toast as in the
        // first test.
        Run("wait 20");
        Run("click btnSkillSlot0");
        Assert.Contains("lblText \"请先装备技能！\"", Screen());
    }

    [Fact]
    public void SkillLevelStaysWithinTwoOfThePlayerLevel()
    {
        Open();
        // Ten points mean the points never run out, so only the level cap can stop the loop.
        GM.GameData.OnAddSkillPoint(10);
        for (int i = 0; i < 3; i++)
        {
            // Row 2 is attack. At player level 1 the first click takes it to 2 for one point and
            // the second to 3 for two points; the third is refused, leaving 10 - 1 - 2 = 7. The ad
            // box that follows a level-up is closed each time.
            Run("click SkillPoint (2)/btnSkillLevelUp");
            Run("click UIAdTriggerBoxView(Clone)/btnClose");
        }
        Assert.Equal(3, PlayerActor.dicSkillLevel[2]);
        Assert.Equal(10 - 1 - 2, GM.GameData.SkillPoint);
        Assert.Contains("lblText \"技能等级无法超过您的等级2级！\"", Screen());
        // Attack at skill level 3 reads 40.
        Assert.Contains("lblAttackValue \"攻击力 : 40\"", Screen());
    }

    [Fact]
    public void PlayerInfoShowsThePlayerSwitchesTabsAndClosesBackToTheHud()
    {
        StartGame();
        Run("click btnSkip");
        // Gold and exp are set on the HUD first so the header shows them: 20 of the 50 needed
        // gives the 0.40 bar.
        GM.GameData.AddGold(70);
        PlayerActor.OnAddExp(20, AddExpType.Reward);
        Run("click picPlayerHeadBg");
        Run("wait 0.5");
        // Opening the screen pauses the game and replaces the HUD view with the skill tab.
        Assert.True(GM.IsGamePause);
        var screen = Screen();
        Assert.Contains("lblLevel \"等级 1\"\n  picExpSlider [UI_Exp 0.40]\n  lblExpValue \"20 / 50\"\n  lblGold \"70\"", screen);
        Assert.Contains("== UISkillView", screen);
        Assert.DoesNotContain("== UIGamePlayView", screen);

        // Switching tabs swaps the skill view out rather than stacking the shop on top of it.
        Run("click togShop");
        screen = Screen();
        Assert.Contains("== UIShopView", screen);
        Assert.DoesNotContain("== UISkillView", screen);
        Run("click btnHelp");
        Assert.Contains("== UIHelpGamePlay", Screen());
        Run("click btnCloseHelp");
        Assert.DoesNotContain("== UIHelpGamePlay", Screen());
        // The gold button and its confirm add 500, so 70 becomes 570.
        Run("click BtnGold");
        Run("click btnYes");
        Assert.Contains("lblGold \"570\"", Screen());

        // Closing unpauses and brings the HUD back; both the info view and the last tab's view are
        // removed.
        Run("click btnClose");
        Run("wait 0.5");
        screen = Screen();
        Assert.False(GM.IsGamePause);
        Assert.Contains("== UIGamePlayView", screen);
        Assert.DoesNotContain("== UIShopView", screen);
        Assert.DoesNotContain("== UIPlayerInfoView", screen);
    }

    [Fact]
    public void GiftGivesGoldFirstThenForAVideoAndThreeTimesADay()
    {
        Open();
        // The first gift is a plain confirm for 1000 gold with no cancel button.
        Run("click btnGift");
        Assert.Contains("lblNum \"X1000\"", Screen());
        Assert.DoesNotContain("btnNo", Screen());
        Run("click btnYes");
        // Later gifts are offered for a video with a cancel button; cancelling gives nothing, so
        // gold is still 1000.
        Run("click btnGift");
        Assert.Contains("lblBtnYesText \"免费获取\"", Screen());
        Run("click btnNo");
        Assert.Equal(1000, GM.GameData.Gold);
        // Two more accepted gifts each show an ad and add 1000, reaching 3000. That makes three
        // for the day, so the red dot goes and a fourth click only shows the used-up message.
        for (int i = 0; i < 2; i++)
        {
            Run("click btnGift");
            Assert.Contains("[ad] Gift shown", Run("click btnYes"));
        }
        Assert.Equal(3000, GM.GameData.Gold);
        Assert.DoesNotContain("picRedPointGift", Screen());
        Run("click btnGift");
        Assert.Contains("您今天的礼包次数已用完", Screen());
    }

    [Fact]
    public void ShopSellsAccessoriesAndSkinsForGoldOnly()
    {
        Open();
        // With 600 gold, buying item 2 for 300 leaves 300, which is not enough for item 3.
        GM.GameData.AddGold(600);
        Run("click togShop");
        Assert.Contains("UIItemShop1 [UI_Shop_cell]\n  picItemIcon [HomeItem_2]\n  lblName \"花丛\"\n  btnBuy [UI_btn_buy] (button)\n  picRedPoint [UI_RedPoint]\n  picGold [Icon_Gold]\n  lblBtnBuy \"300\"", Screen());
        Run("click UIItemShop1/btnBuy");
        Assert.True(GM.GameData.ContainsItemAccessories(2));
        Assert.Equal(300, GM.GameData.Gold);
        // A bought item's button turns gray and shows a bought label in place of the price.
        Assert.Contains("btnBuyDisable [UI_btn_gray]\n  picGold [Icon_Gold]\n  lblBtnBuy \"已购买\"", Screen());
        Run("click UIItemShop2/btnBuy");
        Assert.False(GM.GameData.ContainsItemAccessories(3));
        Assert.Contains("lblText \"金币不足！\"", Screen());

        // The skin tab replaces the accessory list, and it has no third entry.
        Run("click ShopTabs/togSkin");
        Assert.Contains("lblName \"雪狼\"", Screen());
        Assert.DoesNotContain("UIItemShop2", Screen());
        // 300 + 200 = 500 pays exactly for skin 2, leaving 0.
        GM.GameData.AddGold(200);
        Run("click UIItemShop0/btnBuy");
        Assert.True(PlayerActor.IsHaveSkin(2));
        Assert.Equal(0, GM.GameData.Gold);

        // The restart shows that both the owned skin and the spent gold were saved.
        Boot();
        Host.Wait(4);
        Assert.True(PlayerActor.IsHaveSkin(2));
        Assert.Equal(0, GM.GameData.Gold);
    }

    [Fact]
    public void SkinsListInRowsShowBonusesAndEquipChangesAttributes()
    {
        Open();
        GM.AddResList(new System.Collections.Generic.Dictionary<int, (int, int)> { { 6, (1, 2) } });
        Run("click togSkin");
        var screen = Screen();
        // Skin 1 starts selected and equipped, and locked skins show a lock. There is no equip
        // button while the selected skin is the equipped one.
        Assert.Contains("lblName \"灰狼\"\n  picSelect [UI_Select]\n  picEquip [UI_Equip]", screen);
        Assert.Contains("lblName \"金狼\"\n  picLock [UI_Lock]", screen);
        Assert.DoesNotContain("btnEquip", screen);

        // Selecting skin 2 colours its name with the Epic colour from GameConfig and lists attack
        // +10, attack speed +0.2 and special skill 30. It also loads model Wolf_2 into the
        // preview.
        Run("click UIItemSkinGroup0/UIItemSkin2/picBg");
        var lblName = UIManager.getInstance.GetView<UIActorSkinView>().GetChildElement<UnityEngine.UI.Text>("lblName");
        Assert.Equal(("雪狼", GameTool.HexToColor(GameConfig.DicQualitColor[Quality.Epic])), (lblName.text, lblName.color));
        screen = Screen();
        Assert.Contains("lblAttributeName \"攻击力\"\n  lblAttributeValue \"+10\"", screen);
        Assert.Contains("lblAttributeName \"攻击速度\"\n  lblAttributeValue \"+0.2\"", screen);
        Assert.Contains("picSkillIcon [Skill_30]", screen);
        Assert.Contains("[Wolf_2]", Host.Objects());
        // Dragging over the preview turns the model under the look camera away from identity.
        Run("drag picItem GroupInfo");
        Assert.NotEqual(Quaternion.identity, UnityEngine.Object.FindObjectOfType<AnimalLookCamera>().transform.Find("Prefab").rotation);
        // Equipping skin 2 adds its +10 to bring Attack to 30, hides the equip button, and makes
        // skill 30 the only special skill.
        Run("click btnEquip");
        Assert.Equal(2, PlayerActor.GetEquipSkinId);
        Assert.Equal(30, PlayerActor.Attack);
        Assert.DoesNotContain("btnEquip", Screen());
        Assert.Equal(30, Skills.ListSpecialSkillData.Single().DataTemp.ID);
    }

    [Fact]
    public void HandBookUnlocksKilledEnemiesAndGrantsEachTaskOnce()
    {
        StartGame();
        Run("click btnSkip");
        // Two kills unlock the rabbit entry, but its task needs three, so no red dot is raised
        // yet.
        KillRabbits(2);
        Assert.False(GM.redPointManager.HandBookHas);
        Run("click picPlayerHeadBg");
        Run("click togHandBook");
        Assert.Contains("lblName \"兔子\"\n  picSelect [UI_Select]\n  UIItemHandBook2", Screen());
        Run("click btnClose");
        // The third kill completes the task; SaveData then Boot checks that the red dot survives a
        // restart.
        KillRabbits(1);
        GM.SaveData();
        Boot();
        Host.Wait(4);
        Assert.True(GM.redPointManager.HandBookHas);
        Run("click picPlayerHeadBg");
        Assert.Contains("picRedPointHandBook", Screen());
        Run("click togHandBook");
        var screen = Screen();
        Assert.Contains("lblName \"兔子\"\n  picSelect [UI_Select]\n  picRedPoint [UI_RedPoint]", screen);
        Assert.Contains("lblName \"兔子\"\n  lblInfo \"胆小的兔子，一受惊就会逃跑。\"", screen);
        Assert.Contains("lblTaskInfo \"击杀3只兔子\"\n  lblTaskProgress \"进度:3/3\"\n  lblTaskReward \"金币+100\"", screen);
        // Task 1 is not complete, so its button is disabled.
        Assert.Contains("UIItemHandBookTask1 [UI_Task_bg] (button, disabled)", screen);
        int gold = GM.GameData.Gold;
        // Clicking twice grants the 100 gold only once; the task then shows as complete and its
        // button is disabled.
        Run("click UIItemHandBookTask0");
        Run("click UIItemHandBookTask0");
        Assert.Equal(gold + 100, GM.GameData.Gold);
        Assert.Contains("UIItemHandBookTask0 [UI_Task_bg] (button, disabled)\n  lblTaskInfo \"击杀3只兔子\"\n  lblTaskProgress \"进度:3/3\"\n  lblTaskReward \"金币+100\"\n  picComplate", Screen());

        // An enemy never killed shows placeholder marks for name and info.
        Run("click UIItemHandBookGroup0/UIItemHandBook2");
        Assert.Contains("lblName \"???\"\n  lblInfo \"???\"", Screen());
    }

    [Fact]
    public void HandBookRowsOfTwoHideTheOddCellAndOwnedAccessoriesShowTheirName()
    {
        Open();
        // Owning accessory 3 alone is enough for its entry to show.
        GM.GameData.AddItemAccessories(3);
        // The two logs are joined so that either tab switch logging an exception fails the test.
        var log = Run("click togHandBook") + Run("click BookTabs/togAccessories");
        Assert.DoesNotContain("[exception]", log);
        // Split yields one more piece than there are occurrences, so three visible cell
        // backgrounds give Length 4; the hidden odd cell adds no background.
        Assert.Equal(3, Screen().Split("[UI_Book_bg]").Length - 1);
        Run("click UIItemHandBookGroup1/UIItemHandBook1");
        Assert.Contains("picHomeItem [HomeItem_3]\n  lblName \"水池\"\n  lblInfo \"清澈的小水池。\"", Screen());
    }

    [Fact]
    public void SignInGivesOneDayPerCalendarDayAndANewDayResetsTheGifts()
    {
        Open();
        // One open logs EnterSign exactly once.
        var log = Run("click btnSign");
        Assert.Single(log.Split('\n'), l => l.StartsWith("[analytics] EnterSign"));
        // Day 1 is claimable on the first day.
        Assert.Contains("lblNum \"x100\"\n  picCanGet", Screen());
        Run("click btnClose");
        Run("click btnSign");
        // Once the get-all prompt is declined, the get-all button shows disabled.
        Run("click btnGetAll");
        Run("click btnNo");
        Assert.Contains("btnGetAll [UI_btn_getall] (button, disabled)", Screen());
        // Claiming day 1 gives 100 gold and moves day 1 from the claimable list to the claimed
        // list.
        Run("click GroupDay1/btnDay");
        Assert.Equal(100, GM.GameData.Gold);
        Assert.Equal(new[] { 1 }, GM.GameData.listSevenDayGet);
        Assert.Empty(GM.GameData.listSevenDayCanGet);

        // Uses one gift and moves the last start time back a day, so reopening sign-in sees a new
        // calendar day: the gift count goes back to 0 and day 2 becomes claimable.
        GM.GameData.AddNumGift();
        GM.GameData.lastStartGameTime = DateTime.Now.AddDays(-1).ToString(CultureInfo.InvariantCulture);
        Run("click btnClose");
        Run("click btnSign");
        Assert.Equal(0, GM.GameData.GetNumGift());
        Assert.Equal(new[] { 2 }, GM.GameData.listSevenDayCanGet);
        // Claiming day 2 gives one skill point.
        Run("click GroupDay2/btnDay");
        Assert.Equal(1, GM.GameData.SkillPoint);
    }

    [Fact]
    public void OptionsSetVolumesVibrationAndAllowARescueOnceAnHour()
    {
        Open();
        Run("click togOption");
        // Sets music to 0.2, sound to 0.4, and vibration off through page 0.
        Run("slider sliderMusic 0.2");
        Run("slider sliderSound 0.4");
        Run("page snapVibrate 0");
        Assert.Equal((0.2f, 0.4f, false), (SoundManager.getInstance.VolumMusic, SoundManager.getInstance.VolumSound, SoundManager.getInstance.IsVibrate));
        // From (30, 0, 30) the rescue button puts the player back within 5 of the origin; a second
        // use in the same hour is refused with a toast.
        GM.Player.transform.position = new Vector3(30, 0, 30);
        Run("click btnRefreshPlayerPos");
        Assert.Contains("lblText \"跳出成功\"", Screen());
        Assert.True(GM.Player.transform.position.magnitude < 5);
        Run("click btnRefreshPlayerPos");
        Assert.Contains("lblText \"使用太频繁，请60分钟后再尝试\"", Screen());
        Assert.Contains("[url opened] https://policy.example/terms", Run("click btnPrivacyPolicy"));
        // Leaving the tab and coming back rebuilds the options view, and the music slider still
        // reads 0.20.
        Run("click togSkill");
        Run("click togOption");
        Assert.Contains("sliderMusic (slider 0.20)", Screen());

        // After a restart music plays at 0.2 and button clicks at 0.4, so both volumes were saved.
        Boot();
        Host.Wait(4);
        Assert.Contains("[music] BGM (volume 0.2)", Run("wait 0"));
        Assert.Contains("[sound] Button (volume 0.4)", Run("click togRun"));
    }
}
