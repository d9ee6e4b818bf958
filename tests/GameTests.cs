// Tests of issue 6: the game played through the host's own start (Host.Start, Host.Run), one test at a time.
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Runs whole games through Host and checks them from outside: every Console line the stubs print
/// (sounds, music, leaderboard, achievements) lands in log, and each test saves into its own temp
/// prefs file; tests run one after another because Engine, Input, PlayerPrefs and the game's static
/// flags are shared by the whole process.
/// </summary>
public class GameTests : IDisposable
{
    /// <summary>
    /// Each drag starts at (800, 540) and ends 300 px to the left and lower; only the end height
    /// differs, and J02 shows the bow then points along the drag reversed: BodyShot pulls 32 px
    /// down and atan2(32, 300) is about 6.1 degrees, Headshot (53 px) about 10.0 and LegShot (10
    /// px) about 1.9.
    /// </summary>
    const string Headshot = "drag 800 540 500 487", BodyShot = "drag 800 540 500 508", LegShot = "drag 800 540 500 530";
    /// <summary>
    /// Collects everything printed while the test runs; Log reads it back.
    /// </summary>
    readonly StringWriter log = new StringWriter();
    readonly TextWriter stdout = Console.Out;
    /// <summary>
    /// A fresh file name per test, so values saved in one test do not reach another.
    /// </summary>
    readonly string prefs = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".json");

    /// <summary>
    /// Swapped before any game code runs, so the stubs' prints go to log instead of the console;
    /// Dispose puts the old writer back.
    /// </summary>
    public GameTests() => Console.SetOut(log);

    public void Dispose()
    {
        Engine.Reset();   // the game saves its coins as it goes: while this test's prefs file is still the one in use
        Console.SetOut(stdout);
        // File.Delete does nothing when the file was never written.
        File.Delete(prefs);
    }

    // ---- helpers ----
    /// <summary>Writes these saved ints, starts the program on the main menu (seed 5), then runs the commands.</summary>
    void Start(string[] commands, params (string key, int value)[] saved)
    {
        // Setting the path first loads this test's file (empty on the first Start, whatever was
        // saved so far on a second Start in the same test), so the ints below are added to it, and
        // Save writes them before the host reads the same file.
        PlayerPrefs.Path = prefs;
        foreach (var (k, v) in saved) PlayerPrefs.SetInt(k, v);
        PlayerPrefs.Save();
        Host.Start(prefs, 5);
        Run(commands);
    }

    static void Run(params string[] commands)
    {
        foreach (string c in commands) Host.Run(c);
    }

    /// <summary>Waits (up to a limit) until the condition holds.</summary>
    static void WaitFor(Func<bool> done, float limit = 300)
    {
        // The condition is checked before each half-second wait, so one already true costs no
        // time; with the default limit of 300 it gives up after 600 waits and fails with the
        // message.
        for (float t = 0; !done(); t += 0.5f)
        {
            Assert.True(t < limit, "waited " + limit + " s in vain");
            Host.Run("wait 0.5");
        }
    }

    /// <summary>The value of the active Text "parent/name".</summary>
    static string Text(string path) =>
        Engine.Live<Text>().Single(t => t.transform.parent?.name + "/" + t.name == path).text;

    /// <summary>Whether the object "name" (or "parent/child") is active.</summary>
    static bool Active(string path)
    {
        string[] p = path.Split('/');
        GameObject go = Engine.FindAny(p[0]);
        // Only one child level is looked up, under the first object FindAny gives; a missing
        // object or child leaves go null.
        if (p.Length > 1) go = go?.transform.Find(p[1])?.gameObject;
        // activeSelf, not activeInHierarchy: a child switched on counts as active even while its
        // parent is off; null gives false.
        return go?.activeSelf == true;
    }

    /// <summary>
    /// First throws when no PlayerControl is live; in two-player games it is whichever Engine lists
    /// first.
    /// </summary>
    static PlayerControl Player => Engine.Live<PlayerControl>().First();

    /// <summary>
    /// Null when no live enemy has exactly this name; the scene's first enemy is "Enemy" and the
    /// ones spawned after it are "Enemy 1", "Enemy 2" and so on, as J04 checks.
    /// </summary>
    static EnemyControl Enemy(string name) => Engine.Live<EnemyControl>().FirstOrDefault(e => e.name == name);

    /// <summary>
    /// Reads the private field by reflection; if it is renamed, GetField gives null and the call
    /// throws NullReferenceException.
    /// </summary>
    static int Health(EnemyControl e) =>
        (int)typeof(EnemyControl).GetField("health", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(e);

    /// <summary>
    /// Strikes the enemy's Head collider through TakeDamage, which J04 and R01 rely on to end the
    /// enemy at once; it needs a child named Head holding a Collider2D.
    /// </summary>
    static void Kill(EnemyControl e) =>
        e.TakeDamage(e.gameObject, Vector2.zero, e.transform.Find("Head").GetComponent<Collider2D>(), 0);

    /// <summary>Enemy weapons now moving through the air.</summary>
    static int EnemyWeaponsFlying => Engine.Live<ArrowScript>().Count(a => !a.playerWeapon
        && a.GetComponent<Rigidbody2D>().simulated && !a.GetComponent<Rigidbody2D>().isKinematic && a.GetComponent<Rigidbody2D>().velocity.sqrMagnitude > 0);

    string Log => log.ToString();

    // ---- one test per job ----
    [Fact]
    public void J01_MainMenuShowsCoinsSignsInAndAppliesSavedSound()
    {
        // Coins 250 and soundOn 1: the menu shows the coins, sign-in is printed, and soundOn 1
        // turns sound off, with effects muted and no music.
        Start(new string[0], ("coins", 250), ("soundOn", 1));
        Assert.Equal("250", Text("MenuPanel/CoinText"));
        Assert.Contains("[play games] signed in", Log);
        Assert.DoesNotContain("[music]", Log);
        Assert.True(AudioManager.Instance.effectsAsrc.mute);

        // This Start reloads the file the first one saved, so coins stay 250; only soundOn
        // changes, and 0 turns the sound on.
        Start(new string[0], ("soundOn", 0));
        Assert.Contains("[music] music", Log);
        Assert.False(AudioManager.Instance.effectsAsrc.mute);
    }

    [Fact]
    public void J02_ShotsHitTheEnemyAndAHeadshotKillsIt()
    {
        // One body shot: the enemy loses 15 of its 100.
        Start(new[] { "click UIControl.PlayGame", BodyShot, "wait 0.8" });
        Assert.Contains("[sound] drawBow", Log);
        Assert.Contains("[sound] fireArrow", Log);
        // Precision 0 rounds both sides to whole degrees, so the BodyShot angle of about 6.09
        // passes as 6.
        Assert.Equal(6, Player.bow.transform.eulerAngles.z, 0);
        EnemyControl enemy = Enemy("Enemy");
        Assert.Equal(85, Health(enemy));
        // The fill bar's full-health width scaled by 85/100, checked to 3 decimals.
        Assert.Equal(0.9677419f * 0.85f, enemy.fillBar.transform.localScale.x, 3);
        Assert.NotEqual(Color.green, enemy.fillBar.color);

        // The headshot kills: score 1 and 20 coins; the next enemy is not there yet and, after 1.1
        // s more, arrives at 100 health.
        Run(Headshot, "wait 0.8");
        Assert.True(Health(enemy) <= 0);
        Assert.True(Active("HeadshotText"));
        Assert.Equal("1", Text("GameMenu/ScoreText"));
        Assert.Equal("20", Text("GameMenu/CoinText"));
        Assert.Null(Enemy("Enemy 1"));
        Run("wait 1.1");
        Assert.Equal(100, Health(Enemy("Enemy 1")));
    }

    [Fact]
    public void J03_EnemyHitsThePlayerAndItsDeathEndsTheGameWithScoresSaved()
    {
        Start(new[] { "click UIControl.PlayGame", Headshot });
        // The first WaitFor ends at the first hit on the player, before the game over; the second
        // waits for the game to end.
        WaitFor(() => Player.health < 100);
        Assert.False(Active("GameOverMenu"));
        WaitFor(() => Active("GameOverMenu"));
        Assert.True(Player.health <= 0);
        Assert.Equal("1", Text("GameOverMenu/ScoreText"));
        Assert.Equal("1", Text("GameOverMenu/BestScoreText"));
        // A first game saves best score 1 and the 20 coins of its one kill.
        Assert.Equal(1, PlayerPrefs.GetInt("bestScore"));
        Assert.Equal(20, PlayerPrefs.GetInt("coins"));
        Assert.Contains("[leaderboard] LEADERBOARD_ID_EASY_MODE 1", Log);
        Assert.Contains("[sound] gameOver", Log);
        // After game over nothing is fired: the new drag sends no arrow and no enemy weapon is
        // flying 10 s later; EnemyWeaponsFlying counts only weapons that are simulated, not
        // kinematic and moving.
        Run("wait 5", Headshot, "wait 5");
        Assert.Equal(0, EnemyWeaponsFlying);
        // Only the log after the last gameOver sound is searched; the earlier Contains check makes
        // sure LastIndexOf does not give -1.
        Assert.DoesNotContain("[sound] fireArrow", Log.Substring(Log.LastIndexOf("[sound] gameOver")));
    }

    [Fact]
    public void J04_NextEnemyComesOneSecondAfterADeathAndOnlyTheLastThreeStay()
    {
        Start(new[] { "click UIControl.PlayGame", "wait 0.1" });
        Kill(Enemy("Enemy"));
        // For each of five deaths: no new enemy 0.9 s after it, one by 1.1 s; 0.5 s later only the
        // newest three remain, so for n = 4 "Enemy 1" is gone and Enemies 2 to 4 are there.
        for (int n = 1; n <= 5; n++)
        {
            Run("wait 0.9");
            Assert.Null(Enemy("Enemy " + n));
            Run("wait 0.2");
            EnemyControl next = Enemy("Enemy " + n);
            Assert.True(next.useBow);
            Run("wait 0.5");
            if (n >= 3) Assert.Null(Engine.FindAny(n == 3 ? "Enemy" : "Enemy " + (n - 3)));   // the scene's own enemy is the oldest
            for (int k = Math.Max(1, n - 2); k <= n; k++) Assert.NotNull(Engine.FindAny("Enemy " + k));
            Kill(next);
        }
    }

    [Fact]
    public void J05_BoughtAndFreeItemsHealShieldAndFreeze()
    {
        // Coins 200 and usedFreeHealth 1, which here means a free health is on offer (the count
        // shows 1); the shield costs 40, 200 to 160.
        Start(new[] { "click UIControl.PlayGame", "wait 2", "click GameUIControl.BuyShield" }, ("coins", 200), ("usedFreeHealth", 1));
        Assert.True(Player.shield.activeSelf);
        Assert.Equal("160", Text("GameMenu/CoinText"));
        Assert.Equal("1", Text("HealthButton/FreeHealth"));
        // After 6.1 s the shield is over, health is still 100, and an enemy weapon lies stopped,
        // kinematic and unparented, about x = -6.
        Run("wait 6.1");
        Assert.Equal(100, Player.health);
        Assert.Contains(Engine.Live<ArrowScript>(), a => !a.playerWeapon && a.transform.parent == null
            && a.GetComponent<Rigidbody2D>().isKinematic && Math.Abs(a.transform.position.x + 6) < 1);
        Assert.False(Player.shield.activeSelf);

        // Freeze costs 50 (160 to 110); for 19 checks 0.2 s apart, 3.8 s in all, no enemy weapon
        // flies, and by 4.1 s the ice and the frozen flag are gone.
        Run("click GameUIControl.BuyFreeze");
        Assert.True(Active("Ice"));
        Assert.Equal("110", Text("GameMenu/CoinText"));
        for (int i = 0; i < 19; i++)
        {
            Run("wait 0.2");
            Assert.Equal(0, EnemyWeaponsFlying);
        }
        Run("wait 0.3");
        Assert.False(Active("Ice"));
        Assert.False(EnemyControl.isFrozen);

        // With the free health on offer the first health costs nothing and sets usedFreeHealth to
        // 0; the next costs 60 (110 to 50) and adds 80, capped at 100.
        Run("click GameUIControl.BuyHealth");
        Assert.False(Active("FreeHealth"));
        Assert.Equal(0, PlayerPrefs.GetInt("usedFreeHealth"));
        Assert.Equal("110", Text("GameMenu/CoinText"));
        Assert.True(Active("HealEffect"));
        WaitFor(() => Player.health < 100);
        int hurt = Player.health;
        Run("click GameUIControl.BuyHealth");
        Assert.Equal(Math.Min(100, hurt + 80), Player.health);
        Assert.Equal("50", Text("GameMenu/CoinText"));
    }

    [Fact]
    public void J06_ACollectableAppearsAndShootingItTakesIt()
    {
        // The collectable is still hidden at 4.9 s and shown by 5.1 s.
        Start(new[] { "click UIControl.PlayGame", "wait 4.9" });
        Assert.False(Active("ShieldCollectable"));
        Run("wait 0.2");
        Assert.True(Active("ShieldCollectable"));
        // This drag ends higher, at y 365, an angle of about 30 degrees (atan2(175, 300)), and
        // taking the collectable raises the shield.
        Run("drag 800 540 500 365", "wait 1");
        Assert.False(Active("ShieldCollectable"));
        Assert.True(Player.shield.activeSelf);
        Assert.Contains("[sound] powerUpCollect", Log);
    }

    [Fact]
    public void J07_PauseResumeBackButtonSoundReplayAndHome()
    {
        // The Headshot after PauseGame fires nothing, so only the first arrow is a player weapon.
        Start(new[] { "click UIControl.PlayGame", Headshot, "wait 0.8", "click GameUIControl.PauseGame", Headshot });
        Assert.Single(Engine.Live<ArrowScript>(), a => a.playerWeapon);
        Assert.True(Active("PauseMenu"));
        Assert.Equal("1", Text("PauseMenu/ScoreText"));
        Assert.Equal(0, Time.timeScale);
        Run("click GameUIControl.ResumeGame");
        Assert.False(Active("PauseMenu"));
        Assert.Equal(1, Time.timeScale);
        // Resume restores time at once, but GameUIControl.pause is still true right after the
        // click and false 0.3 s later.
        Assert.True(GameUIControl.pause);
        Run("wait 0.3");
        Assert.False(GameUIControl.pause);

        // Escape opens the exit menu and stops time; a second escape closes it and restores time.
        Run("key escape");
        Assert.True(Active("ExitMenu"));
        Assert.Equal(0, Time.timeScale);
        Run("key escape");
        Assert.False(Active("ExitMenu"));
        Assert.Equal(1, Time.timeScale);

        // ToggleMusic flips soundOn: 1 mutes effects and stops the music, 0 plays the music again.
        Run("click GameUIControl.ToggleMusic");
        Assert.Equal(1, PlayerPrefs.GetInt("soundOn"));
        Assert.True(AudioManager.Instance.effectsAsrc.mute);
        Assert.False(AudioManager.Instance.musicAsrc.isPlaying);
        Run("click GameUIControl.ToggleMusic");
        Assert.Equal(0, PlayerPrefs.GetInt("soundOn"));
        Assert.True(AudioManager.Instance.musicAsrc.isPlaying);

        // Replay starts over with score 0 and a full-health enemy; GoHome returns to the main
        // menu, whose coins show the 20 from the one kill.
        Run("click GameUIControl.Replay", "wait 0.1");
        Assert.Equal("0", Text("GameMenu/ScoreText"));
        Assert.Equal(100, Health(Enemy("Enemy")));
        Run("click GameUIControl.GoHome", "wait 0.1");
        Assert.Equal("MainMenu", Engine.SceneName);
        Assert.Equal("20", Text("MenuPanel/CoinText"));
    }

    [Fact]
    public void J08_ContinueByVideoOnceARun()
    {
        // bestScore 9 is above this game's score of 1, so it is kept and shown.
        Start(new[] { "click UIControl.PlayGame", Headshot }, ("bestScore", 9));
        WaitFor(() => Active("GameOverMenu"));
        Assert.Equal("9", Text("GameOverMenu/BestScoreText"));
        Assert.Equal(9, PlayerPrefs.GetInt("bestScore"));
        Run("wait 0.5");
        Assert.True(Active("WatchVideoButton"));
        // Watching the video goes on with the same score of 1, full health and a new enemy, while
        // "Enemy" is no longer active.
        Run("click GameUIControl.WatchVideo", "wait 0.1");
        Assert.False(Active("GameOverMenu"));
        Assert.Equal("1", Text("GameMenu/ScoreText"));
        Assert.Equal(100, Player.health);
        Assert.False(Active("Enemy"));
        Assert.NotNull(Enemy("Enemy 2"));
        // Killing Enemies 2, 3 and 4, 1.6 s apart, brings Enemies 3, 4 and 5; with only three
        // kept, Enemy 2 is gone.
        for (int n = 2; n <= 4; n++) { Kill(Enemy("Enemy " + n)); Run("wait 1.6"); }
        Assert.Null(Engine.FindAny("Enemy 2"));   // a continued game still keeps only the last three
        Assert.NotNull(Engine.FindAny("Enemy 3"));

        WaitFor(() => Active("GameOverMenu"));
        Run("wait 0.6");
        // The video is offered once a run, and escape opens no exit menu over the game-over
        // screen.
        Assert.False(Active("WatchVideoButton"));
        Run("key escape");
        Assert.False(Active("ExitMenu"));
    }

    [Fact]
    public void J09_TutorialShowsTheMenuThenDotsWhileDrawingHoldsEnemyFireAndEnds()
    {
        // Tutorial: its menu shows first, and for 6 s no enemy weapon appears and no collectable
        // is tried.
        Start(new[] { "click UIControl.PlayTutorial" });
        Assert.True(GameUIControl.isTutorial);
        Assert.True(Active("TutorialMenu"));
        Assert.False(Active("TutorialDots"));
        Run("wait 6");
        Assert.DoesNotContain(Engine.Live<ArrowScript>(), a => !a.playerWeapon);
        // Reads the private flag by reflection; Single needs exactly one live CollectablesControl.
        Assert.False((bool)typeof(CollectablesControl).GetField("collectableActive", BindingFlags.NonPublic | BindingFlags.Instance)
            .GetValue(Engine.Live<CollectablesControl>().Single()));   // no collectable tried

        // Frames are driven by hand: Engine.Frame ends each frame with Input.EndFrame, so the
        // first held frame is a button-down, the moves are drags and the released frame is a
        // button-up.
        Input.SetMouse(true, new Vector2(1000, 540));
        Engine.Frame();
        Input.SetMouse(true, new Vector2(600, 470));
        Engine.Frame();
        Assert.True(Active("TutorialDots"));
        Assert.False(Active("TutorialMenu"));
        // The whole pull from the press is (-720, -127), the same angle as Headshot's (-300, -53),
        // about 10 degrees, only longer.
        Input.SetMouse(true, new Vector2(280, 413));
        Engine.Frame();
        Input.SetMouse(false, new Vector2(280, 413));
        Engine.Frame();
        Assert.False(Active("TutorialDots"));
        // The arrow kills within 1 s, the tutorial ends, and within 3 s more the enemy fires.
        Run("wait 1");
        Assert.True(Health(Enemy("Enemy")) <= 0);
        Assert.False(GameUIControl.isTutorial);
        Run("wait 3");
        Assert.Contains(Engine.Live<ArrowScript>(), a => !a.playerWeapon);
    }

    [Fact]
    public void J10_TwoPlayersShootFromTheirHalvesAndTheTimerEndsTheGame()
    {
        Start(new[] { "click UIControl.PlayMultiplayer" });
        Assert.True(Active("MultiplayerGameMenu"));
        Assert.False(Active("GameMenu"));
        // The clock starts at 3:00 and shows 2:59 after 1.1 s.
        Assert.Equal("3:00", Text("MultiplayerGameMenu/TimerText"));
        Run("wait 1.1");
        Assert.Equal("2:59", Text("MultiplayerGameMenu/TimerText"));
        // The left player shoots with Headshot from the left half; the right uses the mirror drag
        // from x 1100, 300 px rightward, and each scores 1.
        Run(Headshot, "wait 1");
        Assert.Equal("1", Text("MultiplayerGameMenu/LeftScoreText"));
        Run("wait 1", "drag 1100 540 1400 487", "wait 1");
        Assert.Equal("1", Text("MultiplayerGameMenu/RightScoreText"));
        Run("wait 1.1");
        Assert.Contains(Engine.Live<PlayerControl>(), p => p.health == 100);

        // After 180 s more the clock has run out: final scores 1 to 1, the game-over menu shown
        // and time stopped.
        Run("wait 180");
        Assert.True(Active("MultiplayerGameOverMenu"));
        Assert.Equal("0:00", Text("MultiplayerGameMenu/TimerText"));
        Assert.Equal("1", Text("MultiplayerGameOverMenu/LeftScoreText"));
        Assert.Equal("1", Text("MultiplayerGameOverMenu/RightScoreText"));
        Assert.Equal(0, Time.timeScale);
    }

    [Fact]
    public void J11_ShopTabsBuyUseVideoRewardAndTheEquippedDamage()
    {
        // Coins 500, opening the shop directly; the starting power is 15 and the bow tab shows
        // first.
        Start(new[] { "open ShopPanel" }, ("coins", 500));
        Assert.Equal("500", Text("ShopPanel/CoinText"));
        Assert.Equal("15", Text("ShopPanel/PowerText"));
        Assert.True(Active("BowTab"));
        Assert.False(Active("ArrowTab"));
        Run("click ShopPanelScript.SwitchTabs 1");
        Assert.True(Active("ArrowTab"));
        Assert.False(Active("BowTab"));

        // Bow 2 and arrow 1 together cost 280 (500 to 220) and raise the power to 30; bow 2 is
        // equipped and bow 0 offers Use.
        Run("click ShopPanelScript.BuyOrUseBow 2", "click ShopPanelScript.BuyOrUseArrow 1");
        Assert.Equal("220", Text("ShopPanel/CoinText"));
        Assert.Equal("30", Text("ShopPanel/PowerText"));
        Assert.Equal(1, PlayerPrefs.GetInt("bowOwned2"));
        Assert.True(Active("Bow2/Equipped") && !Active("Bow2/Price") && Active("Bow0/Use") && !Active("Bow0/Equipped"));
        // Bow 4 cannot be paid from 220: a popup, no coins taken, bow 2 still in use.
        Run("click ShopPanelScript.BuyOrUseBow 4");
        Assert.True(Active("NotEnoughCoinsPopup"));
        Assert.Equal("220", Text("ShopPanel/CoinText"));
        Assert.Equal(2, PlayerPrefs.GetInt("usedBow"));
        // Switching to an owned bow costs nothing: back to bow 0 and again to 2, coins stay 220
        // and power 30.
        Run("click ShopPanelScript.BuyOrUseBow 0", "click ShopPanelScript.BuyOrUseBow 2");
        Assert.Equal("220", Text("ShopPanel/CoinText"));
        Assert.Equal("30", Text("ShopPanel/PowerText"));

        // A shop video adds 100 coins (220 to 320), shown in the main menu too.
        Run("click ShopPanelScript.WatchVideo");
        Assert.Equal("320", Text("ShopPanel/CoinText"));
        Assert.True(Active("VideoFinished"));
        Assert.Equal("320", Text("MenuPanel/CoinText"));

        // In a game the body shot now takes 30, leaving 70, against 15 in J02.
        Run("close ShopPanel", "click UIControl.PlayGame", BodyShot, "wait 0.8");
        Assert.Equal(70, Health(Enemy("Enemy")));
    }

    [Fact]
    public void J12_DailyRewardGivesOneHundredCoinsOnceADay()
    {
        // With no saved lastCollect the panel shows; collecting gives 100 coins, saves today's
        // weekday name and removes the panel.
        Start(new string[0]);
        Assert.True(Active("DailyRewardPanel"));
        Run("click DailyChallangeScript.CollectReward");
        Assert.Equal("100", Text("MenuPanel/CoinText"));
        Assert.Equal(100, PlayerPrefs.GetInt("coins"));
        Assert.Equal(DateTime.Now.DayOfWeek.ToString(), PlayerPrefs.GetString("lastCollect"));
        Assert.Null(Engine.FindAny("DailyRewardPanel"));
        Assert.Contains("[android] com.unity3d.player.UnityPlayer.currentActivity.SetDailyRewardNotif(\"\")", Log);

        // A second start on the same file and day shows no panel and keeps the 100 coins.
        Host.Start(prefs, 5);
        Assert.Null(Engine.FindAny("DailyRewardPanel"));
        Assert.Equal("100", Text("MenuPanel/CoinText"));
    }

    [Fact]
    public void J13_AchievementsReachPlayGames()
    {
        // A leg shot, a headshot and all three items bought with 500 coins, then 4.1 s for the
        // freeze to end.
        Start(new[] { "click UIControl.PlayGame", LegShot, "wait 0.8", Headshot, "wait 0.8",
            "click GameUIControl.BuyHealth", "click GameUIControl.BuyShield", "click GameUIControl.BuyFreeze", "wait 4.1" }, ("coins", 500));
        // Each printed line is the id and its running count, so "USE_10_ITEMS 3" means three items
        // have been counted.
        foreach (string id in new[] { "50_LEG_HITS", "1000_LEG_HITS", "50_HEADSHOTS", "1000_HEADSHOTS", "KILL_50_ENEMIES", "KILL_1000_ENEMIES",
            "USE_HEALTH_100_TIMES", "USE_SHIELD_100_TIMES", "USE_ICE_100_TIMES", "USE_10_ITEMS 3", "USE_500_ITEMS 3" })
            Assert.Contains("[achievement] ACHIEVEMENT_ID_" + id, Log);
    }

    [Fact]
    public void J14_AnEnemyWeaponIsDestroyedAfterItsTime()
    {
        // At 1.6 s exactly one enemy weapon exists, set to last 6 s; it is still there at 7.4 s
        // and gone by 7.7 s.
        Start(new[] { "click UIControl.PlayGame", "wait 1.6" });
        ArrowScript weapon = Engine.Live<ArrowScript>().Single(a => !a.playerWeapon);
        Assert.Equal(6, weapon.GetComponent<DALSAREX_destroyThisTimed>().destroyTime);
        Run("wait 5.8");
        Assert.True(weapon != null);
        Run("wait 0.3");
        Assert.True(weapon == null);
    }

    // ---- the rules, branches and error paths the jobs rest on ----
    [Fact]
    public void R01_EnemyTypeAndPlatformDifficultyFollowTheCount()
    {
        Start(new[] { "click UIControl.PlayGame", "wait 0.1" });
        EnemySpawner spawner = Engine.Live<EnemySpawner>().Single();
        PlatformController o = spawner.obstacle;
        EnemyControl e = Enemy("Enemy");
        // Fifty kills in a row, each followed by 1.05 s for the next enemy; type and tier are
        // compared as one string so a failure names the count n.
        for (int n = 1; n <= 50; n++)
        {
            Kill(e);
            Run("wait 1.05");
            e = Enemy("Enemy " + n);
            SpearContol s = e.spearCtrl;
            string type = e.useBow ? "bow" : s.workWithKnives ? "knife" : s.workWithAxe ? "axe" : s.workWithBombs ? "bomb"
                : s.workWithShuriken ? "shuriken" : s.workWithMace ? "mace" : "spear";
            // Weapon by count: bow to 5, knife to 10, axe to 15, spear to 25, bomb to 35, shuriken
            // to 45, mace after; the tier holds obstacle active, its speed, rotate and angle, then
            // whether the player's and the enemy's platforms move, so n = 8 expects knife and
            // "True 0 False 0 False True".
            string want = n <= 5 ? "bow" : n <= 10 ? "knife" : n <= 15 ? "axe" : n <= 25 ? "spear" : n <= 35 ? "bomb" : n <= 45 ? "shuriken" : "mace";
            // counts 15-16 and 42 on match no tier and keep the settings before them
            string tier = n < 7 ? "False 1 False 0 False False" : n < 12 ? "True 0 False 0 False True" : n < 17 ? "True 1 False 0 True True"
                : n < 22 ? "True 3 False 0 True True" : n < 27 ? "True 1 True 1 True True" : n < 32 ? "True 2 True 2 True True"
                : n < 37 ? "True 3 True 2 True True" : "True 3 True 3 True True";
            // string.Join writes the bools as True and False, matching the expected text.
            Assert.Equal(n + " " + want + " " + tier, n + " " + type + " " + string.Join(" ", o.gameObject.activeSelf, o.speed, o.rotate, o.angle,
                spawner.playerPlatform.move, spawner.enemyPlatform.move));
        }
    }

    [Fact]
    public void R02_ADragStartingOutsideTheBandOrTooShortDoesNothing()
    {
        // Drags starting at y 216 and y 832 lie outside the band, and a pull of (-30, -27), about
        // 40 px, is too short; none fires.
        Start(new[] { "click UIControl.PlayGame", "drag 800 216 500 163", "drag 800 832 500 779", "drag 800 540 770 513", "wait 0.3" });
        Assert.DoesNotContain("[sound] fireArrow", Log);
        Assert.DoesNotContain(Engine.Live<ArrowScript>(), a => a.playerWeapon);
        Run(Headshot, "drag 800 100 800 100", "wait 0.8");   // a tap low on the screen (the item buttons) while the arrow flies
        Assert.True(Health(Enemy("Enemy")) <= 0, "the tap cancelled the arrow in flight");
    }

    [Fact]
    public void R03_ItemsNeedEnoughCoinsAndAreNotBoughtAgainWhileActive()
    {
        // With 130 coins, shield 40 and freeze 50 leave 40, the repeats are refused while active,
        // and health at 60 cannot be paid.
        Start(new[] { "click UIControl.PlayGame", "click GameUIControl.BuyShield", "click GameUIControl.BuyShield",
            "click GameUIControl.BuyFreeze", "click GameUIControl.BuyFreeze", "click GameUIControl.BuyHealth" }, ("coins", 130));
        Assert.Equal("40", Text("GameMenu/CoinText"));
        Assert.False(Active("HealEffect"));
        Run("wait 6.1");
        Assert.False(Active("Ice") || Player.shield.activeSelf);
        // After both have ended, a shield takes the last 40 and the freeze, at 50, is refused.
        Run("click GameUIControl.BuyShield", "click GameUIControl.BuyFreeze");
        Assert.Equal("0", Text("GameMenu/CoinText"));
        Assert.True(Player.shield.activeSelf);
        Assert.False(Active("Ice"));
        Assert.False(EnemyControl.isFrozen);
        Assert.Equal(0, PlayerPrefs.GetInt("coins"));
    }

    [Fact]
    public void R04_AWeaponNeverHurtsItsOwnSide()
    {
        // The drag points right and down, opposite to the usual shots; the arrow ends unparented
        // and kinematic and the player is not hurt.
        Start(new[] { "click UIControl.PlayGame", "drag 500 540 800 400", "wait 2.5" });
        ArrowScript own = Engine.Live<ArrowScript>().Single(a => a.playerWeapon);
        Assert.True(own.transform.parent == null && own.GetComponent<Rigidbody2D>().isKinematic);
        Assert.Equal(100, Player.health);
        // Once an enemy weapon is in play, 0.5 s more still leaves the enemy at full health.
        WaitFor(() => Engine.Live<ArrowScript>().Any(a => !a.playerWeapon && a.GetComponent<Rigidbody2D>().simulated));
        Run("wait 0.5");
        Assert.Equal(100, Health(Enemy("Enemy")));
    }

    [Fact]
    public void R05_KillingAFrozenEnemyEndsTheFreeze()
    {
        // 50 coins pay for the freeze; killing the frozen enemy clears the frozen flag and the
        // ice.
        Start(new[] { "click UIControl.PlayGame", "click GameUIControl.BuyFreeze", Headshot, "wait 0.8" }, ("coins", 50));
        Assert.False(EnemyControl.isFrozen);
        Assert.False(Active("Ice"));
    }

    [Fact]
    public void R06_TwoPlayerGameHasEqualDamageNoAutoFireNoCollectablesAndTheSameBand()
    {
        // usedBow 4 and usedArrow 4 are saved, yet in two-player games the body shot still takes
        // 15; for 6 s neither weapon nor collectable appears.
        Start(new[] { "click UIControl.PlayMultiplayer", "wait 6" }, ("usedBow", 4), ("usedArrow", 4));
        Assert.Empty(Engine.Live<ArrowScript>());
        Assert.DoesNotContain(new[] { "ShieldCollectable", "HealthCollectable", "FreezeCollectable" }, Active);
        Run(BodyShot, "wait 0.8");
        Assert.Equal(85, Health(Enemy("Enemy")));
        // The right player's drag starts at y 832, as R02's refused one does, so nothing is fired
        // from that side.
        Run("drag 1100 832 1400 779", "wait 1");
        Assert.DoesNotContain(Engine.Live<ArrowScript>(), a => !a.playerWeapon);
        Run(Headshot, "wait 0.8");
        // The kill counts toward KILL_50_ENEMIES, but no headshot achievement is sent in this
        // mode.
        Assert.Contains("ACHIEVEMENT_ID_KILL_50_ENEMIES 1", Log);
        Assert.DoesNotContain("HEADSHOTS", Log);
    }

    [Fact]
    public void R07_TheHostRefusesWhatItCannotFollowAndGoesOn()
    {
        // Each bad command prints its reason and leaves the main menu in place; a good one
        // afterwards still loads the game.
        Start(new[] { "jump", "click Nothing.Here", "click UIControl.Fly", "open NoSuchPanel", "wait soon", "key space", "drag 1 2" });
        foreach (string why in new[] { "unknown command: jump", "no active component Nothing", "UIControl has no public method Fly()",
            "no object named NoSuchPanel", "bad number: soon", "usage: key escape", "usage: drag x1 y1 x2 y2" })
            Assert.Contains(why, Log);
        Assert.Equal("MainMenu", Engine.SceneName);
        Run("click UIControl.PlayGame");
        Assert.Equal("GameOnePlayer", Engine.SceneName);
    }

    [Fact]
    public void R08_ANewGameAfterLeavingAFrozenOneHasEnemiesThatFire()
    {
        // Replay while frozen: 6 s into the new game there is no ice and an enemy weapon is in
        // flight.
        Start(new[] { "click UIControl.PlayGame", "wait 1", "click GameUIControl.BuyFreeze", "click GameUIControl.Replay", "wait 6" }, ("coins", 50));
        Assert.False(Active("Ice"));
        Assert.Contains(Engine.Live<ArrowScript>(), a => !a.playerWeapon && a.GetComponent<Rigidbody2D>().simulated);
    }
}
