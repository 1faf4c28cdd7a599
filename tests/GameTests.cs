/*
 * Runs the whole game through Game.Start and Game.Act with console output captured, then checks
 * scenes and printed lines: menu panels and links, carrying items to the shelter, the crew's days,
 * the shooter's timer and the menu camera. xUnit makes a fresh GameTests for each test, and its
 * constructor points Console at a new writer and restarts the game, so each test begins in the
 * menu with no saves. Do replays actions and returns only the text they printed. Screen adds a
 * show and cuts the last listing to names with their text or sprite. ToShelter plays a level
 * start, the picks and the walk inside.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// The stand-ins keep static state, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test starts from the menu scene, as the game does, and plays a player's actions.
public class GameTests {
    /// <summary>
    /// Holds everything printed since the constructor, including the menu's start-up lines. Do
    /// clears it before each batch.
    /// </summary>
    readonly StringWriter output = new StringWriter();

    public GameTests () {
        // Redirected before Start, so the analytics lines printed while the menu loads are
        // captured too.
        Console.SetOut(output);
        Game.Start();
    }

    // Plays the actions and returns what they printed.
    string Do (params string[] actions) {
        // Only the text printed by these actions is returned, not anything earlier.
        output.GetStringBuilder().Clear();
        foreach (string action in actions) Game.Act(action);
        return output.ToString();
    }

    // The lines of the last screen shown.
    string[] Screen (params string[] actions) {
        string printed = Do(actions.Append("show").ToArray());
        // Starts at the last "Scene: " so an earlier show in the same batch is ignored, and cuts
        // each line at " at ": "TextItems "1 / 4" at (…) scale (…)" becomes "TextItems "1 / 4"".
        return printed[printed.LastIndexOf("Scene: ")..].Split('\n').Select(l => l.Split(" at ")[0]).ToArray();
    }

    string[] ToShelter (params string[] items) {
        // Build index 1 is 2_Builings, so the level starts there.
        Do("click GameManager.ButtonStartLevel 1");
        foreach (string item in items) Do("walk " + item, "press Pick");
        // Walking leaves the player 1.5 from the Shelter, inside its trigger, so EnterShelter can
        // be pressed.
        return Screen("walk Shelter", "press EnterShelter");
    }

    [Fact]
    public void MenuStartsSwitchesPanelsAndOpensLinks () {
        // These lines were printed by the constructor's Start, so the whole output is read instead
        // of a Do result.
        Assert.Contains("Flurry event: StarApp {App is started=NOT_IDENTIFY}", output.ToString());
        Assert.Contains("Flurry event: ShowAds {ShowBanner=NOT_IDENTIFY}", output.ToString());
        string[] modes = Screen("click GameManager.ButtonModes", "click GameManager.ButtonSettings");
        Assert.Contains("PanelModes", modes);
        Assert.Contains("PanelSettings", modes);
        Assert.DoesNotContain("PanelMainMenu", modes);
        string[] back = Screen("click GameManager.ButtonBack", "click GameManager.ButtonSettings");
        Assert.Contains("PanelMainMenu", back);
        Assert.DoesNotContain("PanelModes", back);
        Assert.DoesNotContain("PanelSettings", back);
        string links = Do("click GameManager.ButtonYouTube https://video.example/channel", "click GameManager.ButtonMoreGames com.example.game");
        Assert.Contains("Open URL: https://video.example/channel", links);
        Assert.Contains("Open URL: market://details?id=com.example.game", links);
    }

    [Fact]
    public void StartLevelWipesSavesLogsAdsAndLoadsTheBuildings () {
        // Saved before the level starts, to show that starting a level clears the saves.
        PlayerPrefs.SetInt("Food", 3);
        string printed = Do("click GameManager.ButtonStartLevel 1");
        Assert.Contains("Flurry event: ShowAds {Interstitial=NOT_IDENTIFY}", printed);
        Assert.Contains("Flurry event: LoadingStart {Start of process of loading=NOT_IDENTIFY}", printed);
        Assert.Contains("Flurry event: ShowAds {HideBanner=NOT_IDENTIFY}", printed);
        Assert.False(PlayerPrefs.HasKey("Food"));
        Assert.Equal("Scene: 2_Builings", Screen()[0]);
    }

    [Fact]
    public void PickFillsHandSlotsSavesTheItemAndRemovesIt () {
        Do("click GameManager.ButtonStartLevel 1");
        string printed = Do("walk Radio", "press Pick");
        Assert.Contains("Sound: Grab", printed);
        Assert.Equal(1, PlayerPrefs.GetInt("Radio"));
        // Called straight on the script: the saved 1 plus 2 gives 3.
        UnityEngine.Object.FindObjectOfType<SaveSystem>().AddToQuest("Radio", 2);
        Assert.Equal(3, PlayerPrefs.GetInt("Radio"));
        string[] screen = Screen();
        // Radio has weight 2 and fills two slots. The third still shows the free-hands sprite.
        Assert.Equal(new[] { "Slot1 sprite Radio", "Slot2 sprite Radio", "Slot3 sprite FreeHands" }, screen.Where(l => l.StartsWith("Slot")).Take(3));
        Assert.DoesNotContain("Radio", screen);
    }

    [Fact]
    public void HeavyItemIsRefusedWhenItNeedsMoreSlotsThanAreFree () {
        // Three items of weight 1 fill three of the four slots, leaving one free for the Radio,
        // which needs two.
        Do("click GameManager.ButtonStartLevel 1", "walk Food1", "press Pick", "walk Food2", "press Pick", "walk Water1", "press Pick");
        string[] screen = Screen("walk Radio", "press Pick");
        Assert.Contains("TextMessage \"Free your hands!\"", screen);
        Assert.Contains("Radio", screen);
        Assert.Contains("Slot4 sprite FreeHands", screen);
        Assert.False(PlayerPrefs.HasKey("Radio"));
    }

    [Fact]
    public void ShelterRadiusSwapsButtonsAndPutClearsTheHands () {
        Do("click GameManager.ButtonStartLevel 1", "walk Radio", "press Pick");
        string[] near = Screen("walk Shelter", "press Put");
        Assert.Contains("Put", near);
        Assert.Contains("EnterShelter", near);
        Assert.DoesNotContain("Pick", near);
        Assert.Contains("TextItems \"1 / 4\"", near);
        // After Put, all four slots show the free-hands sprite again.
        Assert.Equal(4, near.Count(l => l.EndsWith("sprite FreeHands")));
        string[] away = Screen("walk Food1");
        Assert.Contains("Pick", away);
        Assert.DoesNotContain("Put", away);
        Assert.DoesNotContain("EnterShelter", away);
    }

    [Fact]
    public void EnteringTheShelterShowsTheStockThatWasBrought () {
        // Two Food and the Radio are carried, with no Water, which gives food 2 and water 0 below.
        string[] screen = ToShelter("Food1", "Food2", "Radio");
        Assert.Contains("Flurry event: ShowAds {Bunker=NOT_IDENTIFY}", output.ToString());
        Assert.Equal(0, PlayerPrefs.GetInt("NewGame", -1));
        Assert.Equal("Scene: Shelter", screen[0]);
        Assert.Contains("FoodStatus \"Food: 2\"", screen);
        Assert.Contains("WaterStatus \"Water: 0\"", screen);
        Assert.Contains("FoodStock2", screen);
        Assert.DoesNotContain("WaterStock1", screen);
        Assert.Contains("Radio", screen);
    }

    [Fact]
    public void OtherObjectWhoseNameWasNotSavedStaysHidden () {
        string[] screen = ToShelter("Water1");
        Assert.Contains("WaterStock1", screen);
        Assert.DoesNotContain("Radio", screen);
    }

    [Fact]
    public void DaysWearTheCrewDownUntilAllAreDead () {
        ToShelter();
        // Each NextDay is one click. Day 2 follows the start on Day 1.
        string[] day2 = Screen("click QuestManager.NextDay");
        Assert.Contains("DayStatus \"Day: 2\"", day2);
        Assert.Contains("FoodText3 \"Food: 6\"", day2);
        Assert.Contains("WaterText3 \"Water: 3\"", day2);
        Assert.Contains("Flurry event: ShowAds {Day 4=NOT_IDENTIFY}", Do("click QuestManager.NextDay", "click QuestManager.NextDay"));
        // The fourth NextDay from Day 1 reaches Day 5 with no stock, and member 1's object is
        // hidden by then.
        string[] day5 = Screen("click QuestManager.NextDay");
        Assert.DoesNotContain("Member1", day5);
        Assert.Contains("GameOverReason \"All crew members are dead!\"", day5);
    }

    [Fact]
    public void RefillCapsTheStatSpendsOneUnitAndNeedsStock () {
        ToShelter("Food1", "Food2");
        // Two days pass before one Feed and one Water for member 1. The Water click finds no
        // stock, so the water figures stay as they were.
        string[] screen = Screen("click QuestManager.NextDay", "click QuestManager.NextDay", "click Feed1", "click Water1");
        Assert.Contains("FoodText1 \"Food: 7\"", screen);
        Assert.Contains("FoodStatus \"Food: 1\"", screen);
        Assert.Contains("WaterText1 \"Water: 2\"", screen);
        Assert.Contains("WaterStatus \"Water: 0\"", screen);
    }

    [Fact]
    public void DeadMemberStaysDeadWhileOthersLiveOn () {
        ToShelter("Water1");
        Do("click QuestManager.NextDay", "click QuestManager.NextDay", "click QuestManager.NextDay", "click Water1");
        string[] day5 = Screen("click QuestManager.NextDay");
        Assert.Contains("WaterText1 \"Water: 3\"", day5);
        Assert.DoesNotContain("Member2", day5);
        Assert.DoesNotContain("PanelGameOver", day5);
        string day6 = Do("click QuestManager.NextDay", "click Water2");
        Assert.Contains("False True True True", day6);
        // Member 2's object is hidden, and its Water2 button with it, so Find no longer sees the
        // button.
        Assert.Contains("Error: no button Water2 on screen", day6);
    }

    [Fact]
    public void TasksAndHomeConfirmationToggleAndHomeGoesBackToTheMenu () {
        ToShelter();
        string[] open = Screen("click QuestManager.ButtonTasks", "click QuestManager.ButtonHomeConfirmation");
        Assert.Contains("TasksBoard", open);
        Assert.Contains("PanelHomeConfirmation", open);
        string[] closed = Screen("click QuestManager.BackToGame", "click QuestManager.ButtonHomeConfirmation");
        Assert.DoesNotContain("TasksBoard", closed);
        Assert.DoesNotContain("PanelHomeConfirmation", closed);
        string[] menu = Screen("click QuestManager.ButtonHome");
        Assert.Contains("Flurry event: ShowAds {Scene3 - Back To Menu=NOT_IDENTIFY}", output.ToString());
        Assert.Equal("Scene: Menu", menu[0]);
        // Menu builds a new Analytics and AdsManager on every load, yet each appears just once.
        Assert.Single(menu, "Analytics");
        Assert.Single(menu, "AdsManager");
    }

    [Fact]
    public void ShooterTimesOutIntoGameOverOnce () {
        ToShelter("Food1");
        string[] start = Screen("click QuestManager.ButtonShooter");
        Assert.Contains("Flurry event: ShowAds {3_Shooter=NOT_IDENTIFY}", output.ToString());
        Assert.Equal(1, PlayerPrefs.GetInt("Food"));
        Assert.Equal("Scene: 3_Shooter", start[0]);
        Assert.Contains("TextTimer \"60\"", start);
        Assert.Contains("TextTake \"Take!\"", start);
        // About 30 seconds in, the timer still shows a whole number and the game is not over.
        string[] running = Screen("wait 30");
        Assert.Matches("^TextTimer \"\\d+\"$", running.Single(l => l.StartsWith("TextTimer")));
        Assert.DoesNotContain("PanelGameOver", running);
        // 30 + 31 + 2 seconds, plus the frames that each action adds, is past the 60 the timer
        // started from.
        string over = Do("wait 31", "wait 2", "show");
        Assert.Contains("\nPanelGameOver ", over);
        // Exactly one line, so the game-over sound plays once even though frames go on after time
        // runs out.
        Assert.Single(over.Split('\n'), "Sound: GameOver");
        string back = Do("click GameCanvas.ButtonEndGameRevive", "click GameCanvas.ButtonEndGameBack");
        Assert.Contains("Flurry event: ShowAds {Revive=NOT_IDENTIFY}", back);
        Assert.Contains("Flurry event: ShowAds {Non-Scip=NOT_IDENTIFY}", back);
        Assert.Equal("Scene: Menu", Screen()[0]);
    }

    [Fact]
    public void MenuCameraOrbitsAtItsSpeedAndFlipMirrorsTheLogo () {
        Transform camera = GameObject.Find("MenuCamera").transform;
        // The wait is 200 frames plus one for the Act, so Time.time - from is 4.02 seconds.
        float from = Time.time;
        Do("wait 4");
        // Yaw of the camera about the origin, 0 at its start of (0, 0, -10). At 7.5 degrees a
        // second, 4.02 s gives about 30.15 degrees.
        double turned = Math.Atan2(-camera.position.x, -camera.position.z) * 180 / Math.PI;
        Assert.Equal(7.5 * (Time.time - from), turned, 2);
        // The orbit keeps the camera's distance of 10 from the target.
        Assert.Equal(10, camera.position.magnitude, 3);
        Assert.Equal(-1, GameObject.Find("Logo").transform.localScale.x);
    }
}
