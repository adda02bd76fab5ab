/*
 * Exercises the 3D world by putting the player at fixed points and advancing game time with
 * Host.Wait, then checking positions, actor stats, the screen text and the object list. Enemies
 * are found by data ID through Living: 101 near RabbitPoint, 102 near BoarPoint and 201 at
 * BossPoint. EnemyInFront freezes one enemy by turning off its behaviour tree, so attacks land
 * predictably. The Run override fails any command whose output logs an exception, so each typed
 * command also checks that nothing threw.
 */
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

/// <summary>
/// The 3D world: moving, fighting, eating, dying, enemies and their spawn points, the doors and the map.
/// </summary>
public class WorldTests : GameTest
{
    /// <summary>
    /// Spawn anchors in scene Game; the player is usually put a few units in -z of one so the point
    /// spawns its enemies ahead of the player.
    /// </summary>
    static readonly Vector3 RabbitPoint = new Vector3(0, 0, 14), BoarPoint = new Vector3(18, 0, 28), BossPoint = new Vector3(-25, 0, 45);

    /// <summary>A typed command whose output, with what the game logged since the last one, holds no exception.</summary>
    new string Run(string command)
    {
        string output = base.Run(command);
        Assert.DoesNotContain("[exception]", output);
        return output;
    }

    /// <summary>Boots into scene Game and skips the guide.</summary>
    void Play()
    {
        StartGame();
        Run("click btnSkip");
    }

    /// <summary>
    /// Does not filter on IsDie; it relies on the actor list dropping dead enemies, which is why a
    /// kill makes the count fall from 3 to 2 below.
    /// </summary>
    ActorComponent[] Living(int id) => GM.ActorManager.ListActor.Where(a => a.ActorType == ActorType.Enemy && a.Actor.DataTemp.ID == id).Distinct().ToArray();

    /// <summary>Puts the player at pos facing +z and lets a few frames run (spawn points react).</summary>
    void PutPlayer(Vector3 pos)
    {
        GM.Player.transform.position = pos;
        // Identity rotation faces +z, which the in-front placement and the turning checks rely on.
        GM.Player.transform.rotation = Quaternion.identity;
        Host.Wait(0.2f);
    }

    /// <summary>Spawns the enemies of the point near pos and stands the first one still 1.5 in front of the player.</summary>
    ActorComponent EnemyInFront(int id, Vector3 pos)
    {
        PutPlayer(pos);
        var enemy = Living(id)[0];
        // With its behaviour tree off the enemy stays where it is put and does not act.
        enemy.BehaviorTree.enabled = false;
        foreach (var other in Living(id).Skip(1))
        {
            // The other enemies are moved 8 to the side so only the chosen one is in reach and
            // targeted.
            other.transform.position += Vector3.right * 8;
        }
        enemy.transform.position = pos + Vector3.forward * 1.5f;
        Host.Wait(0.2f);
        return enemy;
    }

    void Attack(int times)
    {
        for (int i = 0; i < times; i++)
        {
            Run("click btnAttack");
            Host.Wait(0.9f);
        }
    }

    [Fact]
    public void JoystickWalksRunsAndJumpsWithTheCameraFollowing()
    {
        Play();
        Run("joystick 0 1");
        Host.Wait(1);
        // One second of walking in +z must cover more than 1, with the camera trailing 5 to 7
        // behind the player.
        float walked = GM.Player.transform.position.z;
        Assert.True(walked > 1, "walked " + walked);
        Assert.InRange(GM.mainCamera.transform.position.z - walked, -7f, -5f);
        Run("click togRun");
        Host.Wait(1);
        // The gain during the running second must be more than twice the walking second's
        // distance.
        Assert.True(GM.Player.transform.position.z - walked > 2 * walked);
        Host.Wait(0.2f);
        Assert.Equal(PlayerActor.MaxEnergy - PlayerActor.RunCost, PlayerActor.CurEnergy);
        // Leaves exactly RunCost energy, after which running switches itself off, as the toggle
        // shows.
        PlayerActor.OnAddEnergy(PlayerActor.RunCost - PlayerActor.CurEnergy, AddEneryType.Cost);
        Host.Wait(1);
        Assert.Contains("togRun [UI_Run_bg] (toggle off)", Screen());
        Run("joystick 0 0");
        Host.Wait(1.5f);
        // The player must have stopped within 1.5 s of the stick's release and then stay put to 2
        // decimals.
        float stopped = GM.Player.transform.position.z;
        Host.Wait(1);
        Assert.Equal(stopped, GM.Player.transform.position.z, 2);

        Run("click btnJump");
        Host.Wait(0.3f);
        Assert.True(GM.Player.transform.position.y > 1);
        Host.Wait(2);
        // Two seconds later the jump has landed near ground level.
        Assert.InRange(GM.Player.transform.position.y, -0.05f, 0.5f);
    }

    [Fact]
    public void NearEnemyIsTargetedTapSelectsAnotherAndLockTurnsTheCamera()
    {
        Play();
        PutPlayer(RabbitPoint + -Vector3.forward * 2);
        var rabbits = Living(101);
        Assert.Equal(3, rabbits.Length);
        foreach (var r in rabbits)
        {
            r.BehaviorTree.enabled = false;
        }
        // Two rabbits 2 either side of RabbitPoint and a third 20 away, with the player 2 behind
        // the point. One of the near pair is auto-targeted, and the 45/45 panel shows it.
        rabbits[0].transform.position = RabbitPoint + -Vector3.right * 2;
        rabbits[1].transform.position = RabbitPoint + Vector3.right * 2;
        rabbits[2].transform.position = RabbitPoint + Vector3.forward * 20;
        Host.Wait(0.2f);
        Assert.Contains("lblTargetHp \"45/45\"", Screen());
        var other = GM.NowSelectEnemy == rabbits[0] ? rabbits[1] : rabbits[0];

        // Taps the screen pixel 0.4 above the other rabbit so the selection comes from a tap.
        var pixel = GM.mainCamera.WorldToScreenPoint(other.transform.position + Vector3.up * 0.4f);
        Run($"tap {pixel.x} {pixel.y}");
        Assert.Same(other, GM.NowSelectEnemy);
        other.Actor.OnHit(PlayerActor, 20);
        Assert.Contains($"lblTargetHp \"{other.Actor.CurHp}/45\"", Screen());
        // The selection decal follows the target's x and stays at ground height.
        var decal = GameObject.Find("SelectDecal").transform.Find("picDecal").position;
        Assert.Equal(other.transform.position.x, decal.x, 1);
        Assert.Equal(0, decal.y, 1);

        // The attack turns the player toward the target beyond its range, and the turning ends with it.
        Run("click btnAttack");
        Host.Wait(1.5f);
        // After 1.5 s the attack has turned the player more than 10 degrees; reset to identity,
        // the player stays there.
        Assert.True(GM.Player.transform.eulerAngles.y > 10);
        GM.Player.transform.rotation = Quaternion.identity;
        Host.Wait(0.5f);
        Assert.Equal(0, GM.Player.transform.eulerAngles.y, 1);

        // Lock turns the camera to within 10 degrees of the target.
        Run("click togLock");
        Host.Wait(0.2f);
        var look = other.transform.position - GM.mainCamera.transform.position;
        Assert.True(Vector3.Angle(GM.mainCamera.transform.forward, look) < 10);

        // With the target moved onto the player, the decal still stays on the ground.
        other.transform.position = GM.Player.transform.position;
        Host.Wait(0.2f);
        Assert.Equal(0, GameObject.Find("SelectDecal").transform.Find("picDecal").position.y, 1);
    }

    [Fact]
    public void AttacksKillARabbitWhichGivesExpAndACorpseToEat()
    {
        Play();
        // The rabbit stands 1.5 in front of a player placed 3 before the spawn point.
        var rabbit = EnemyInFront(101, RabbitPoint + -Vector3.forward * 3);
        Attack(1);
        var screen = Screen();
        // A hit rolls 19 or 20, so 45 becomes 26 or 25; each attack costs 5 energy.
        Assert.Matches("lblTargetHp \"2[56]/45\"", screen);
        Assert.Matches("lblBloodReduceText \"-(19|20) 生命\"", screen);
        Assert.Contains("lblEnergy \"95/100\"", screen);
        // Two more hits kill it, giving 25 exp and counting 1 toward the rabbit task.
        Attack(2);
        Assert.True(rabbit.Actor.IsDie);
        Assert.Equal(25, PlayerActor.CurExp);
        Assert.Contains("击杀兔子 1/3", Screen());

        int hp = PlayerActor.CurHp, energy = PlayerActor.CurEnergy;
        // Eating shows a progress bar; when it ends the player has 25 + 5 exp, more energy and no
        // less hp, and the eat button is gone.
        Run("click btnEat");
        Host.Wait(0.5f);
        Assert.Contains("picEatSlider [UI_EatBar 0.", Screen());
        Host.Wait(1.2f);
        Assert.Equal(25 + 5, PlayerActor.CurExp);
        Assert.True(PlayerActor.CurEnergy > energy && PlayerActor.CurHp >= hp);
        Assert.DoesNotContain("btnEat", Screen());

        // A death just as an eat ends, while the eating animation still plays.
        var second = EnemyInFront(101, RabbitPoint + -Vector3.forward * 3);
        // 100 damage kills the second rabbit at once.
        second.Actor.OnHit(PlayerActor, 100);
        // The handler kills the player when the eat count changes; the wait covers the eat and its
        // animation, and Run fails on any exception logged meanwhile.
        second.Actor.ActionOnEatCountChangeEvent += _ => PlayerActor.OnHit(PlayerActor, 1000);
        Host.Wait(0.2f);
        Run("click btnEat");
        Run("wait 1.7");
        Assert.True(PlayerActor.IsDie);
    }

    [Fact]
    public void SecondKillLevelsUpWithSkillPointsUnlockSaveAndAdBox()
    {
        Play();
        // Each rabbit gives 25 exp and level 2 needs 50, so the second kill levels up.
        int points = GM.GameData.SkillPoint;
        EnemyInFront(101, RabbitPoint + -Vector3.forward * 3);
        Attack(3);
        EnemyInFront(101, RabbitPoint + -Vector3.forward * 3);
        Attack(2);
        // The third hit on the second rabbit kills it; the short wait catches the Level_up effect
        // while it is still in the scene.
        Run("click btnAttack");
        Host.Wait(0.5f);
        Assert.Contains("Level_up", Host.Objects());
        Assert.Equal(2, PlayerActor.Level);
        // Level 2 gives 5 skill points and unlocks function 1.
        Assert.Equal(points + 5, GM.GameData.SkillPoint);
        Assert.True(GM.GameData.IsFunctionUnlock(1));
        Assert.Contains("lblLevel \"2\"", Screen());
        // The box waits the effect's time with Task.Delay, on the wall clock.
        WaitUntil(() => Screen().Contains("恭喜升级！"));
        Assert.Contains("恭喜升级！", Screen());
        Run("click btnClose");

        // The restart keeps level 2.
        Boot();
        Host.Wait(4);
        Assert.Equal(2, PlayerActor.Level);
    }

    [Fact]
    public void KilledPlayerSeesTheAdBoxAndMaskThenComesBack()
    {
        Play();
        PutPlayer(BossPoint + -Vector3.forward * 3);
        // The boss keeps attacking; the player is put back before it each second, for up to 40 s,
        // until dead.
        for (int i = 0; i < 40 && !PlayerActor.IsDie; i++)
        {
            GM.Player.transform.position = BossPoint + -Vector3.forward * 3;
            Host.Wait(1);
        }
        Assert.True(PlayerActor.IsDie);
        Host.Wait(0.5f);
        Assert.Contains("你被击败了", Screen());
        // The video revives the player under a recovery mask: within 2 s hp is full and the player
        // is at the origin; 2 s later the mask is gone and the joystick works again.
        Run("click btnVideo");
        Host.Wait(0.5f);
        Assert.Contains("UIRecoveryMask", Screen());
        Host.Wait(2);
        Assert.False(PlayerActor.IsDie);
        Assert.Equal(PlayerActor.MaxHp, PlayerActor.CurHp);
        Assert.True(Vector3.Distance(GM.Player.transform.position, Vector3.zero) < 1);
        Host.Wait(2);
        Assert.DoesNotContain("UIRecoveryMask", Screen());
        Run("joystick 0 1");
        Host.Wait(1);
        Assert.True(GM.Player.transform.position.z > 1);
    }

    [Fact]
    public void FallingOntoTheDeadlinePutsThePlayerBackAtTheStart()
    {
        Play();
        // Walking +x from x 98 stops between 98 and 100.
        PutPlayer(new Vector3(98, 0, 0));
        Run("joystick 1 0");
        Host.Wait(2);
        Assert.InRange(GM.Player.transform.position.x, 98, 100);
        Run("joystick 0 0");
        // Placed at x 150, the player falls onto the deadline and within 4 s is back near the
        // origin.
        PutPlayer(new Vector3(150, 0, 0));
        Host.Wait(4);
        Assert.True(Vector3.Distance(GM.Player.transform.position, Vector3.zero) < 1);
    }

    [Fact]
    public void SpawnPointsFillWhenApproachedAndRefillAfterTheirDelay()
    {
        Play();
        // Nothing spawns before the player comes near.
        Assert.Empty(Living(101));
        // A rock under most of the area: the enemies spawn beside it.
        var rock = new GameObject("Rock") { layer = LayerMask.NameToLayer("Rock") };
        rock.transform.position = RabbitPoint + new Vector3(-1, -0.25f, 0);
        rock.AddComponent<BoxCollider>().size = new Vector3(6, 0.5f, 8);
        // Nine before the point is close enough to fill spawn point 0 but not the boar's point.
        PutPlayer(RabbitPoint + -Vector3.forward * 9);
        Assert.Equal(3, Living(101).Length);
        Assert.All(Living(101), r => Assert.True(r.transform.position.x > 1.5f, "x " + r.transform.position.x));
        Assert.All(Living(101), r => Assert.Equal("ActorSpawnPoint0", r.transform.parent.name));
        Assert.Empty(Living(102));
        var start = Living(101).Select(r => r.transform.position).ToArray();
        // After 6 s at least one rabbit has wandered, and all stay within 8 of RabbitPoint.
        Host.Wait(6);
        Assert.Contains(Living(101), r => !start.Contains(r.transform.position));
        Assert.All(Living(101), r => Assert.True(Vector3.Distance(r.transform.position, RabbitPoint) < 8));

        // A kill drops the count to 2; 5.1 s later the point has refilled to 3.
        Living(101)[0].Actor.OnHit(PlayerActor, 100);
        Assert.Equal(2, Living(101).Length);
        Host.Wait(5.1f);
        Assert.Equal(3, Living(101).Length);
    }

    [Fact]
    public void BoarChasesAndBitesThePlayer()
    {
        Play();
        PutPlayer(BoarPoint + -Vector3.forward * 6);
        // Standing 6 from the boar point, the player is chased and bitten within 8 s, and the HUD
        // hp shows the loss.
        Host.Wait(8);
        Assert.True(PlayerActor.CurHp < PlayerActor.MaxHp);
        Assert.Contains($"lblHp \"{PlayerActor.CurHp}/100\"", Screen());

        // A player who steps up beside the chasing boar is not run into.
        var boar = EnemyInFront(102, BoarPoint + -Vector3.forward * 6);
        // The boar is put 6 ahead and its tree turned back on; the player then steps to 1.2 beside
        // it and must stay more than 1 away.
        boar.transform.position = GM.Player.transform.position + Vector3.forward * 6;
        boar.BehaviorTree.enabled = true;
        Host.Wait(0.4f);
        GM.Player.transform.position = boar.transform.position + Vector3.right * 1.2f;
        Host.Wait(0.3f);
        Assert.True(Vector3.Distance(boar.transform.position, GM.Player.transform.position) > 1);

        // Beside the player but with its side to it, under a turned spawn point, it turns to bite.
        GameObject.Find("ActorSpawnPoint1").transform.rotation = Quaternion.Euler(0, 180, 0);
        boar = EnemyInFront(102, BoarPoint + -Vector3.forward * 6);
        boar.transform.rotation = Quaternion.Euler(0, -90, 0);
        Host.Wait(1.5f);
        int bites = 0;
        PlayerActor.ActionOnHitEvent += attacker => bites += attacker == boar.Actor ? 1 : 0;
        boar.BehaviorTree.enabled = true;
        Host.Wait(4);
        Assert.True(bites > 0);
    }

    [Fact]
    public void RabbitHitHardRunsAway()
    {
        Play();
        // 50 + 80 + 120 fills levels 1 to 3 exactly, so the player is level 4 and hits harder.
        PlayerActor.OnAddExp(50 + 80 + 120, AddExpType.Reward);
        Assert.Equal(4, PlayerActor.Level);
        // The player stands on the point and the rabbit 1.5 in front; one attack hurts it without
        // killing it.
        var rabbit = EnemyInFront(101, RabbitPoint);
        rabbit.BehaviorTree.enabled = true;
        Run("click btnAttack");
        // Wandering keeps it within 4 of its point (where the player stands); fleeing takes it 8 away.
        float farthest = 0;
        for (int i = 0; i < 20; i++)
        {
            Host.Wait(0.5f);
            farthest = Mathf.Max(farthest, Vector3.Distance(rabbit.transform.position, GM.Player.transform.position));
        }
        Assert.False(rabbit.Actor.IsDie);
        // Within 10 s the rabbit must get more than 6.5 away, beyond where wandering takes it.
        Assert.True(farthest > 6.5f, "farthest " + farthest);
    }

    [Fact]
    public void BossAreaShowsTheBossPanelAndLeavingHidesIt()
    {
        Play();
        // At 8 before the boss point the boss panel shows level 6 and 400 hp; at 20 away it is
        // hidden.
        PutPlayer(BossPoint + -Vector3.forward * 8);
        var screen = Screen();
        Assert.Contains("lblTargetNameBOSS \"熊王\"", screen);
        Assert.Contains("lblTargetLevelBOSS \"6\"", screen);
        Assert.Contains("lblTargetHpBOSS \"400/400\"", screen);
        PutPlayer(BossPoint + -Vector3.forward * 20);
        Assert.DoesNotContain("熊王", Screen());
    }

    [Fact]
    public void FarEnemiesAreHiddenAndHawkeyeRevealsNearOnes()
    {
        Play();
        // Visiting the point spawns the rabbits; 40 away they are deactivated, and they come back
        // on return.
        PutPlayer(RabbitPoint);
        var rabbit = Living(101)[0];
        PutPlayer(RabbitPoint + -Vector3.forward * 40);
        Assert.False(rabbit.gameObject.activeSelf);
        PutPlayer(RabbitPoint);
        Assert.True(rabbit.gameObject.activeSelf);

        // Hawkeye marks the three nearby rabbits with Zhencha effects, which are gone 3 s later.
        GM.SkillHawkeye();
        Host.Wait(1.5f);
        Assert.Equal(3, Host.Objects().Split('\n').Count(l => l.Contains("Zhencha")));
        Host.Wait(3);
        Assert.DoesNotContain("Zhencha", Host.Objects());
    }

    [Fact]
    public void DoorLeadsHomeAndHomeDoorLeadsBack()
    {
        Play();
        // This visit spawns rabbits in scene Game, so the return can check they are not kept.
        PutPlayer(RabbitPoint);
        // Walking +z from (20, 0, -12) reaches the door, and 4 s covers the load of Home.
        PutPlayer(new Vector3(20, 0, -12));
        Run("joystick 0 1");
        Host.Wait(1.5f);
        Run("joystick 0 0");
        Host.Wait(4);
        Assert.Equal("Home", SceneManager.GetActiveScene().name);
        Assert.Contains("== UIGamePlayView", Screen());
        // Reads the private pause event by reflection; UnityEngine.Object's == treats destroyed
        // objects as null, so no handler may belong to an object destroyed by the scene change.
        var pause = (System.Delegate)typeof(GameManager).GetField("ActionOnGamePasueChanged", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(GM);
        Assert.All(pause.GetInvocationList(), d => Assert.True((Object)d.Target != null));
        PutPlayer(new Vector3(0, 0, 5));
        // Home fills its own spawn point with two rabbits near (0, 0, 5).
        Assert.Equal(2, Living(101).Length);

        // (0, 0, -7) leads back to Game, where the player stands at z 0 and the rabbits spawned
        // earlier are gone.
        PutPlayer(new Vector3(0, 0, -7));
        Host.Wait(4);
        Assert.Equal("Game", SceneManager.GetActiveScene().name);
        Assert.Equal(0, GM.Player.transform.position.z, 0);
        Assert.DoesNotContain("Rabbit", Host.Objects());
    }

    [Fact]
    public void MapOpensPansCentresAndCloses()
    {
        Play();
        // Opening the map pauses the game and switches the main camera off.
        Run("click picMapBackground");
        Host.Wait(0.5f);
        Assert.Contains("== UIMapView", Screen());
        Assert.True(GM.IsGamePause);
        Assert.False(GM.mainCamera.gameObject.activeSelf);
        var map = GM.mapCamera.transform;
        // After 2.5 s the map camera has settled on the player, and that position is taken as the
        // centred one.
        Host.Wait(2.5f);
        var centred = map.position;
        // Dragging from the close button to the centre button pans the map; the centre button
        // brings z back within 0.1.
        Run("drag btnClose btnGetMy");
        Assert.NotEqual(centred, map.position);
        Run("click btnGetMy");
        Host.Wait(2.5f);
        Assert.Equal(centred.z, map.position.z, 1);
        // Turning the view down past straight down is undone, so it never flips over.
        Run("click togRotate");
        // With rotation on, the same drag would tilt the view past straight down, but map.up.y
        // stays at about zero or above.
        Run("drag btnClose btnGetMy");
        Assert.True(map.up.y > -0.01f);
        Run("click btnClose");
        Host.Wait(1);
        Assert.DoesNotContain("== UIMapView", Screen());
        Assert.False(GM.IsGamePause);
        Assert.True(GM.mainCamera.gameObject.activeSelf);
    }

    // Rules

    [Fact]
    public void HitsRollBetween95And105PercentOfAttack()
    {
        Play();
        PutPlayer(BossPoint + -Vector3.forward * 8);
        // The boss has 400 hp, so 15 hits of about 20 never kill it.
        var boss = Living(201)[0].Actor;
        var dealt = Enumerable.Range(0, 15).Select(_ =>
        {
            int before = boss.CurHp;
            boss.OnHit(PlayerActor, 20);
            return before - boss.CurHp;
        }).ToArray();
        // Attack 20 at 95 to 105 percent spans 19 to 21, yet the sample must hold exactly the
        // values 19 and 20.
        Assert.Equal(new[] { 19, 20 }, dealt.Distinct().OrderBy(d => d));
    }

    [Fact]
    public void ExpOverSeveralLevelsCarriesOverAndGivesFivePointsOnce()
    {
        Play();
        int points = GM.GameData.SkillPoint;
        // 140 exp is 50 to level 2, 80 to level 3 and 10 left over; the five points are given
        // once, not per level, and hp is refilled.
        PlayerActor.OnAddExp(50 + 80 + 10, AddExpType.Reward);
        Assert.Equal(3, PlayerActor.Level);
        Assert.Equal(10, PlayerActor.CurExp);
        Assert.Equal(points + 5, GM.GameData.SkillPoint);
        Assert.Equal(PlayerActor.MaxHp, PlayerActor.CurHp);

        // Levels 3 to 9 need 120 through 420, summing 1810, so exactly level 10 is reached with
        // the same 10 carried.
        PlayerActor.OnAddExp(120 + 160 + 200 + 250 + 300 + 360 + 420, AddExpType.Reward);
        Assert.Equal(10, PlayerActor.Level);
        Assert.Equal(10, PlayerActor.CurExp);
    }

    [Fact]
    public void RegenTicksEveryThreeSecondsAndForHpStartsFiveAfterAHit()
    {
        Play();
        // After a 40 hp self-hit, hp regen starts 5 s later and ticks every 3 s: nothing by 7.9 s,
        // +5 by 8.1 s.
        PlayerActor.OnHit(PlayerActor, 40);
        int hp = PlayerActor.CurHp;
        Host.Wait(7.9f);
        Assert.Equal(hp, PlayerActor.CurHp);
        Host.Wait(0.2f);
        Assert.Equal(hp + 5, PlayerActor.CurHp);

        // Two attacks cost 5 each, taking 100 to 90; an energy tick adds 5 within the next 3.1 s.
        Attack(2);
        Assert.Equal(90, PlayerActor.CurEnergy);
        Host.Wait(3.1f);
        Assert.Equal(95, PlayerActor.CurEnergy);
    }

    [Fact]
    public void AttackWithTooLittleEnergyDoesNothing()
    {
        Play();
        // Leaves 2 energy, below an attack's 5, so the click neither hurts the rabbit nor spends
        // energy.
        PlayerActor.OnAddEnergy(-98, AddEneryType.Cost);
        var rabbit = EnemyInFront(101, RabbitPoint + -Vector3.forward * 3);
        Run("click btnAttack");
        Host.Wait(1);
        Assert.Equal(rabbit.Actor.MaxHp, rabbit.Actor.CurHp);
        Assert.Equal(2, PlayerActor.CurEnergy);
    }

    [Fact]
    public void ACorpseFeedsOnlyItsEatTotal()
    {
        Play();
        var rabbit = EnemyInFront(101, RabbitPoint + -Vector3.forward * 3);
        // Killed outright; two eat calls give one eat and 5 exp on top of the kill's 25.
        rabbit.Actor.OnHit(PlayerActor, 100);
        PlayerActor.OnEat(rabbit.Actor);
        PlayerActor.OnEat(rabbit.Actor);
        Assert.Equal(1, rabbit.Actor.EatCount);
        Assert.Equal(25 + 5, PlayerActor.CurExp);
    }
}
