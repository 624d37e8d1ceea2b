/*
 * Tests that drive the game only through text command lines given to Host and then read the
 * resulting scene, PlayerPrefs and console output. The GameTest constructor resets the shared
 * engine state and captures the console before Host.Start, so each test begins from the same
 * start-up scene. MainMenuTests cover the menu canvas, currency, dialog boxes and the singleton.
 * MatchTests first load the Gameplay scene with a 3 second match and cover the countdown, the
 * results, the HUD, pausing and bullets.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;

// The engine's state is global.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts the game as the example does, with fresh PlayerPrefs, and acts through its input lines.
/// </summary>
public abstract class GameTest
{
    /// <summary>
    /// Collects everything written to the console, because the constructor redirects Console output
    /// here. Tests read it to check calls that leave only a log line, such as OpenURL and
    /// AdsManager calls.
    /// </summary>
    protected readonly StringWriter log = new StringWriter();

    /// <summary>
    /// The order matters: the data path and PlayerPrefs are reset before Host.Start so start-up
    /// reads no earlier test's prefs. Time.timeScale and PlayerLoop.quit are reset because the
    /// pause and exit tests leave them changed.
    /// </summary>
    protected GameTest()
    {
        Application.persistentDataPath = Path.Combine(Path.GetTempPath(), "game-tests");
        PlayerPrefs.DeleteAll();
        Time.timeScale = 1;
        PlayerLoop.quit = false;
        // Redirected before Host.Start so output written during start-up also lands in log.
        System.Console.SetOut(log);
        Host.Start();
    }

    /// <summary>
    /// Runs each command line in order; a "wait" line is what lets timed behaviour such as fades,
    /// count-ups and countdowns advance between assertions.
    /// </summary>
    protected static void Do(params string[] lines)
    {
        foreach (string line in lines)
            Host.Do(line);
    }

    /// <summary>
    /// Fails with an exception if no object has that name, so tests that expect an object to be
    /// absent call GameObject.Find and Assert.Null directly.
    /// </summary>
    protected static T Get<T>(string name)
    {
        return GameObject.Find(name).GetComponent<T>();
    }

    protected static string TextOf(string name)
    {
        return Get<Text>(name).text;
    }

    protected static float Alpha(string name)
    {
        return Get<CanvasGroup>(name).alpha;
    }
}

public class MainMenuTests : GameTest
{
    [Fact]
    public void StartUp_DrawsHeaderFromLevelTableAndOpensMainMenu()
    {
        Do("wait 0.2");
        // Maps each header object name to its text in order, so a fresh start shows 1000 cash, 100
        // gold, 0 of 100 xp, level 1 and score 0.
        Assert.Equal(new[] { "1000", "100", "0/100", "1", "0" }, new[] { "Cash", "Gold", "Xp", "Level", "Score" }.Select(TextOf));
        Assert.Equal(1, Get<Image>("EnergyBar").fillAmount);
        Assert.Equal(1, Alpha("MainMenu"));
        Assert.Equal("false", PlayerPrefs.GetString("Level2_Completed"));
        Assert.Null(GameObject.Find("TutorialGuidePopUp"));
        Assert.Null(GameObject.Find("UnlockAllButton"));

        // With curr_lvl 3 the Xp text reads 0/400, matching level 3's need of 400 that the
        // Currency test also reaches.
        Do("pref Level_Completed \"true\"", "pref curr_lvl 3", "load MainMenu", "wait 0.1");
        Assert.NotNull(GameObject.Find("TutorialGuidePopUp"));
        Assert.NotNull(GameObject.Find("UnlockAllButton"));
        Assert.Equal("0/400", TextOf("Xp"));
    }

    [Fact]
    public void MenuNavigation_FadesMenusSwapsPropsAndOpensTasks()
    {
        // Opening the store fades it to full alpha and the main menu to zero, and swaps the shown
        // prop from "Girl" to "weapons".
        Do("wait 0.2", "send Canvas OpenMenu \"StorePage\"", "wait 0.2");
        Assert.Equal(1, Alpha("StorePage"));
        Assert.Equal(0, Alpha("MainMenu"));
        Assert.NotNull(GameObject.Find("weapons"));
        Assert.Null(GameObject.Find("Girl"));

        // Four actions in a row: open the daily tasks tab, dismiss the tutorial popup, follow the
        // privacy link and open free cash.
        Do("send Canvas OpenTask \"daily_tasks\"", "send Canvas DisableTutorialPopUp", "send Canvas PrivacyPolicyBtn", "send Canvas freeCashButton");
        Assert.Equal(1, Alpha("daily_tasks"));
        Assert.Equal(0, Alpha("achievements"));
        // Dismissing the tutorial popup records "Set" under Tutorial_Guide_PopUp.
        Assert.Equal("Set", PlayerPrefs.GetString("Tutorial_Guide_PopUp"));
        Assert.Contains("OpenURL https://studio.example/", log.ToString());
        // The free cash panel is expected directly under Canvas.
        Assert.Equal("Canvas", GameObject.Find("FreeCash").transform.parent.name);
    }

    [Theory]
    [InlineData("MissionSelection", "MainMenu")]
    [InlineData("Tasks", "MainMenu")]
    [InlineData("StorePage", "MissionSelection")]
    [InlineData("SkinPage", "StorePage")]
    [InlineData("MoreGames", "MainMenu")]
    [InlineData("Settings", "MainMenu")]
    public void Back_GoesWhereTheCodeSays(string menu, string expected)
    {
        // Each case opens a menu, waits for its fade, presses Back and waits again; the expected
        // parent is full alpha and the opened menu is zero.
        Do("send Canvas OpenMenu \"" + menu + "\"", "wait 0.2", "send Canvas Back", "wait 0.2");
        Assert.Equal(1, Alpha(expected));
        Assert.Equal(0, Alpha(menu));
    }

    [Fact]
    public void ExitDialog_EscapeOpensItAndYesQuits()
    {
        // Escape on the main menu opens a DialogBox named Exit whose heading reads Quit; its
        // positive button sets PlayerLoop.quit.
        Do("key Escape", "wait 0.1");
        Assert.Equal("Quit", Get<DialogBox>("Exit").headingText.text);
        Do("click PositiveButton", "wait 0.1");
        Assert.True(PlayerLoop.quit);
    }

    [Fact]
    public void ExitDialog_OpensOnceAndNoClosesIt()
    {
        // Back on the main menu and Escape both ask for the exit dialog, three times in all, yet
        // only one DialogBox may exist.
        Do("wait 0.2", "send Canvas Back", "wait 0.1", "key Escape", "wait 0.1", "send Canvas Back", "wait 0.1");
        Assert.Single(Object.FindObjectsOfType<DialogBox>());
        Do("click NegativeButton", "wait 0.1");
        Assert.Null(GameObject.Find("Exit"));
        Assert.False(PlayerLoop.quit);
    }

    [Fact]
    public void Currency_CountsUpStoresBuysAndLevelsUp()
    {
        // Right after the calls the gold count is still running, shown by the playing GoldEffect
        // and cyan text; a further second finishes it.
        Do("send Canvas UpdateCash 500", "send Canvas UpdateGold 50", "wait 0.05");
        Assert.True(Get<ParticleSystem>("GoldEffect").isPlaying);
        Assert.Equal(Color.cyan, Get<Text>("Gold").color);
        Do("wait 1");
        Assert.Equal("1500", TextOf("Cash"));
        Assert.Equal(1500, PlayerPrefs.GetInt("total_cash"));
        Assert.Equal("150", TextOf("Gold"));
        Assert.Equal(150, PlayerPrefs.GetInt("total_gold"));
        Assert.False(Get<ParticleSystem>("GoldEffect").isPlaying);
        Assert.Equal(Color.white, Get<Text>("Gold").color);

        // 300 cash is affordable, so cash drops from 1500 to 1200; 151 gold is more than the 150
        // held, so gold stays 150.
        Do("send Canvas buyFromCash 300", "send Canvas buyFromGold 151");
        Assert.Equal("1200", TextOf("Cash"));
        Assert.Equal(150, PlayerPrefs.GetInt("total_gold"));
        // Each purchase prints its result, True then False; carriage returns are removed so the
        // check holds for either line ending.
        Assert.EndsWith("True\nFalse\n", log.ToString().Replace("\r", ""));

        // 350 xp pays level 1's need of 100, then level 2's need of 200.
        Do("send Canvas UpdateXP 350");
        Assert.Equal("50/400", TextOf("Xp"));
        Assert.Equal("3", TextOf("Level"));
        // Here UpdateLevel 1 raises the level from 3 to 4, and an energy change of -3 takes the
        // bar from full to 0.7.
        Do("send Canvas UpdateLevel 1", "send Canvas UpdateScore 25", "send Canvas UpdateEnergy -3");
        Assert.Equal("Level 1 Up", TextOf("Callback"));
        Assert.Equal("4", TextOf("Level"));
        Assert.Equal("25", TextOf("Score"));
        Assert.Equal(0.7f, Get<Image>("EnergyBar").fillAmount);
    }

    [Fact]
    public void DialogBox_HasThreeLayouts()
    {
        // The first argument renames the popup, so it is then found as "Two"; the null image
        // argument hides the display image.
        Do("spawn popup", "set popup(Clone) hasBottomLine true", "send popup(Clone) SetPopUpDetails \"Two\" \"Heading\" \"Yes\" \"No\" \"Sure?\" null \"small print\"");
        DialogBox two = Get<DialogBox>("Two");
        Assert.Equal("small print", two.bottomLineText.text);
        Assert.Equal("No", two.negativeButton.GetComponentInChildren<Text>().text);
        // With both buttons shown the positive button sits at x 150; with only one, as below, it
        // is centred at 0.
        Assert.Equal(150, two.positiveButton.GetComponent<RectTransform>().anchoredPosition.x);
        Assert.False(two.displayImage.gameObject.activeSelf);

        Do("spawn popup", "send popup(Clone) SetPopUpDetails \"One\" \"Heading\" \"OK\" \"Note\" null");
        DialogBox one = Get<DialogBox>("One");
        Assert.False(one.negativeButton.gameObject.activeSelf);
        Assert.Equal(0, one.positiveButton.GetComponent<RectTransform>().anchoredPosition.x);
        Assert.Equal("Note", one.instructionText.text);

        // Passing null as the instruction hides the instruction text.
        Do("spawn popup", "send popup(Clone) SetPopUpDetails \"Bare\" \"Heading\" \"OK\" null");
        Assert.False(Get<DialogBox>("Bare").instructionText.gameObject.activeSelf);
    }

    [Theory]
    [InlineData("RateUsPopUp", "PositiveButton", "OpenURL https://play.google.com/store/apps/details?id=com.studio.game")]
    [InlineData("AgePopUp", "PositiveButton", "AdsManager.SetConsent False")]
    [InlineData("AgePopUp", "NegativeButton", "AdsManager.ShowConsentPopup")]
    [InlineData("Consent", "PositiveButton", "AdsManager.SetConsent True")]
    [InlineData("Consent", "NegativeButton", "AdsManager.SetConsent False")]
    [InlineData("IPPermission", "PositiveButton", "AdsManager.IPPermissionResult True")]
    [InlineData("IPPermission", "NegativeButton", "AdsManager.IPPermissionResult False")]
    public void NamedPopUp_ButtonsCallOnAndClose(string popUp, string button, string logged)
    {
        // The first argument names the popup and the name picks what each button calls; the popup
        // must also destroy itself after the click.
        Do("spawn popup", "send popup(Clone) SetPopUpDetails \"" + popUp + "\" \"H\" \"Yes\" \"No\" \"?\" null null", "wait 0.1", "click " + button, "wait 0.1");
        Assert.Contains(logged, log.ToString());
        Assert.Null(GameObject.Find(popUp));
    }

    [Fact]
    public void RemoveAds_UnpaidLeavesItUnsetAndPaidSetsIt()
    {
        // The click only requests the purchase; RemoveAds stays unset until AdsManager reports a
        // paid remove_ads product.
        Do("spawn popup", "send popup(Clone) SetPopUpDetails \"RemoveAdsPopUp\" \"H\" \"Buy\" \"?\" null", "wait 0.1", "click PositiveButton");
        Assert.Contains("AdsManager.PurchaseProduct remove_ads", log.ToString());
        Assert.False(PlayerPrefs.HasKey("RemoveAds"));
        AdsManager.Instance.AnswerPurchase(true, "remove_ads");
        Assert.Equal("true", PlayerPrefs.GetString("RemoveAds"));
    }

    [Fact]
    public void DialogBox_AutoDestroysTwoSecondsAfterStart()
    {
        // autoDestroy is set on the popup object before spawning, so the clone has it set; it must
        // still exist at 1.9 s and be gone by 2.1 s.
        Do("set popup autoDestroy true", "spawn popup", "wait 1.9");
        Assert.NotNull(GameObject.Find("popup(Clone)"));
        Do("wait 0.2");
        Assert.Null(GameObject.Find("popup(Clone)"));
    }

    [Fact]
    public void Singleton_GivesTheOneInstance()
    {
        // Instance must be the one GameControllerSingleton in the scene; after MainMenu is
        // reloaded it must be a new, live object.
        GameControllerSingleton first = GameControllerSingleton.Instance;
        Assert.Same(Object.FindObjectOfType<GameControllerSingleton>(), first);
        Do("load MainMenu", "wait 0.1");
        Assert.True(GameControllerSingleton.Instance);
        Assert.NotSame(first, GameControllerSingleton.Instance);
    }
}

public class MatchTests : GameTest
{
    /// <summary>
    /// Runs after the GameTest constructor, so the fresh start-up scene is replaced by a level 1
    /// Gameplay match with 3 seconds on the clock.
    /// </summary>
    public MatchTests()
    {
        Do("pref GPTime 3.0", "pref _Level 1", "load Gameplay", "wait 0.1");
    }

    static int StarsShown()
    {
        // Counts only the star objects that are active.
        return Get<GamePlayController>("GamePlayController").StarsActive.Count(s => s.activeSelf);
    }

    [Fact]
    public void Countdown_StartsWithAGunAndTimeUpLeadsToGameOver()
    {
        Do("wait 1");
        // The countdown does not run until a gun is selected, so the timer is still empty after a
        // second.
        Assert.Equal("", TextOf("Timer"));
        Do("send GunSelection SelectGun", "wait 0.5");
        // 3 s less 0.5 s leaves 2.5 s, shown as hours, minutes and whole seconds: 00:0:02.
        Assert.Equal("00:0:02", TextOf("Timer"));
        // Once time runs out the status reads Game Over, and a few seconds later the game returns
        // to MainMenu showing the stats menu.
        Do("wait 4");
        Assert.Equal("Game Over", TextOf("LevelStatus"));
        Do("wait 4");
        Assert.Equal("MainMenu", Application.loadedLevelName);
        Assert.NotNull(Get<GameOver>("GameUp Menu"));

        // A second match, played without restarting, times out too.
        Do("load Gameplay", "wait 0.1", "send GunSelection SelectGun", "wait 4.5");
        Assert.Equal("Game Over", TextOf("LevelStatus"));
    }

    [Fact]
    public void Countdown_OverAnHourShowsTheMinutesPastTheHour()
    {
        Do("pref GPTime 3700.5", "load Gameplay", "wait 0.1", "send GunSelection SelectGun", "wait 0.1");
        // 3700.5 s less 0.1 s is 3700.4 s, one hour plus 100.4 s, so the display is 01 hours, 1
        // minute and 40 seconds.
        Assert.Equal("01:1:40", TextOf("Timer"));
    }

    [Fact]
    public void PlayerDead_LeadsToGameOverAndTheStatsPopUpShowsOnce()
    {
        // After a death the status is GameOver and MainMenu shows the stats menu; loading MainMenu
        // again must not show it a second time.
        Do("send GamePlayController PlayerDead", "wait 7");
        Assert.Equal("GameOver", PlayerPrefs.GetString("GameStatus"));
        Assert.NotNull(Get<GameOver>("GameUp Menu"));
        Do("load MainMenu", "wait 0.1");
        Assert.Null(GameObject.Find("GameUp Menu"));
    }

    [Fact]
    public void LevelCompleted_ShowsStarsAndAdvancesTheDailySeries()
    {
        Do("pref GPSeries \"Daily\"", "pref Daily_Level 3", "pref Daily_LevelComp 4", "load Gameplay", "wait 0.1");
        // 120 hit points earn three stars; completing Daily level 3 with Daily_LevelComp 4
        // advances it to 5 and marks the daily mission done.
        Do("set Player hitPoints 120", "send GamePlayController LevelCompleted", "wait 4");
        Assert.Equal(3, StarsShown());
        Assert.Equal("Mission Complete", TextOf("LevelStatus"));
        Do("wait 6");
        Assert.Equal(5, PlayerPrefs.GetInt("Daily_LevelComp"));
        Assert.Equal("Done", PlayerPrefs.GetString("DailyMission"));
        Assert.Equal("true", PlayerPrefs.GetString("Level_Completed"));
        Assert.Equal("MainMenu", Application.loadedLevelName);
        // A completed match returns to MainMenu without the stats menu.
        Assert.Null(Get<GameOver>("GameUp Menu"));
    }

    [Theory]
    [InlineData(80, 2)]
    [InlineData(30, 1)]
    public void LevelCompleted_StarsByHitPoints(int hitPoints, int stars)
    {
        // Stars go by the player's hit points: 120 gives three, 80 two and 30 one.
        Do("set Player hitPoints " + hitPoints, "send GamePlayController LevelCompleted", "wait 4");
        Assert.Equal(stars, StarsShown());
    }

    [Theory]
    [InlineData("Daily", 2, 4, 4)]
    [InlineData("Daily", 5, 6, 2)]
    [InlineData("Support", 15, 16, 17)]
    [InlineData("Support", 16, 17, 2)]
    [InlineData("Primary", 16, 17, 17)]
    public void LevelCompleted_SeriesProgressRules(string series, int level, int levelComp, int expected)
    {
        // The cases expect: Daily 2 of 4 stays 4; Daily 5 of 6 goes back to 2; Support 15 of 16
        // goes to 17; Support 16 of 17 goes back to 2; Primary 16 of 17 stays 17.
        Do("pref GPSeries \"" + series + "\"", "pref " + series + "_Level " + level, "pref " + series + "_LevelComp " + levelComp);
        Do("load Gameplay", "wait 0.1", "send GamePlayController LevelCompleted", "wait 7");
        Assert.Equal(expected, PlayerPrefs.GetInt(series + "_LevelComp"));
        // GameContracts becomes 1 only when a Support level is completed.
        Assert.Equal(series == "Support" ? 1 : 0, PlayerPrefs.GetInt("GameContracts"));
    }

    [Fact]
    public void Hud_ShowsHitsScoreBonusAndProgress()
    {
        // A head hit shows "Head Shot" at full alpha, faded to zero two seconds later.
        Do("send GamePlayController getHitPoint \"Head\"", "wait 0.1");
        Assert.Equal("Head Shot", TextOf("Hit"));
        Assert.Equal(1, Get<Text>("Hit").alpha);
        Do("wait 2");
        Assert.Equal(0, Get<Text>("Hit").alpha);

        // The score becomes 10 and LevelBonus adds up to 8 from the 5 and the 3.
        Do("send GamePlayController addScoreBonus 10 5", "send GamePlayController addBonus 3");
        Assert.Equal("10", TextOf("Score"));
        Assert.Equal(10, PlayerPrefs.GetInt("PlayerGameScore"));
        Assert.Equal(8, PlayerPrefs.GetInt("LevelBonus"));
        // getHitScore 7 sets the score text to 7 rather than adding to 10, and UpdatePressText 4
        // shows "4 Enemies left".
        Do("send GamePlayController getHitScore 7", "send GamePlayController UpdatePressText 4", "send GamePlayController HideBanner");
        Assert.Equal("7", TextOf("Score"));
        Assert.Equal("4 Enemies left", TextOf("Progress"));
        Assert.Contains("AdsManager.HideBanner", log.ToString());
    }

    [Fact]
    public void Pause_StopsTimeAndLeavesThroughTheLoadingScreen()
    {
        // Pausing after half a second sets timeScale to 0, so three seconds later the timer still
        // reads 00:0:02.
        Do("send GunSelection SelectGun", "wait 0.5", "send GamePlayController Hud \"pause\"", "wait 3");
        Assert.Equal(0, Time.timeScale);
        Assert.NotNull(GameObject.Find("PauseMenu"));
        Assert.Equal("00:0:02", TextOf("Timer"));

        // Replay shows the Loading... screen and restores timeScale at once, then reloads Gameplay
        // without the pause menu.
        Do("send GamePlayController pauseButtonsAction \"replay\"");
        Assert.NotNull(Get<Loading_>("Loading..."));
        Assert.Equal(1, Time.timeScale);
        Do("wait 0.1");
        Assert.Equal("Gameplay", Application.loadedLevelName);
        Assert.Null(GameObject.Find("PauseMenu"));

        // Leaving for the main menu resets GameStatus to NONE.
        Do("send GamePlayController Hud \"pause\"", "send GamePlayController pauseButtonsAction \"main\"", "wait 0.1");
        Assert.Equal("MainMenu", Application.loadedLevelName);
        Assert.Equal("NONE", PlayerPrefs.GetString("GameStatus"));
    }

    [Fact]
    public void Bullet_ReachesTheBodyStopsHidesAndDeals200()
    {
        float hitPoints = Get<RFPS_DamageManager>("Body").hitPoints;
        // A spawned bullet must be 2.5 to 3 from its start 0.3 s later, with that distance plus
        // fromDistance between 7.8 and 8.
        Do("spawn bullet", "wait 0.3");
        BulletTravel bullet = Get<BulletTravel>("bullet(Clone)");
        Assert.InRange(bullet.Distance, 2.5f, 3f);
        Assert.InRange(bullet.Distance + bullet.fromDistance, 7.8f, 8f);
        // By then it has reached the body: it is hidden, its speed is 0 and the body has lost 200
        // hit points.
        Do("wait 1");
        Assert.False(bullet.gameObject.activeSelf);
        Assert.Equal(0, bullet.BulletSpeed);
        Assert.Equal(hitPoints - 200, Get<RFPS_DamageManager>("Body").hitPoints);
    }

    [Fact]
    public void Bullet_LogsACollisionWithASolidBody()
    {
        // With the body solid rather than a trigger, the bullet logs the collision by name and the
        // body must afterwards have 100 hit points.
        Do("set Body isTrigger false", "spawn bullet", "wait 1.5");
        Assert.Contains("collision With =Body", log.ToString());
        Assert.Equal(100, Get<RFPS_DamageManager>("Body").hitPoints);
    }
}
