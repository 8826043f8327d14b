/*
 * Drives levels to their end and checks what each ending writes. A win shows stars, raises the
 * unlock level and saves the counter, while a loss shows the fail dialog and its reason and saves
 * nothing. Wins come from parking with Game.objectives set to 1 or from Play.FinishLastTask.
 * Losses come from hitting a passenger, running out of time, driving to z -30 or clicking
 * GameOver. The sound of an ending comes before its dialog, so the waits are placed to fall
 * between the two. GameController's private time fields are read and set through Clock.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Play;

/// <summary>
/// How a level ends and what the HUD offers meanwhile: win, stars, unlocks, losses, pause, the
/// dialogs' buttons, extra time, the quick timer and the UI motion.
/// </summary>
public class OutcomeTests
{
    static GameController Controller => Get<GameController>("GameController");

    [Fact]
    public void WinPlaysTheSoundThenShowsTheDialogAddsStarsAndUnlocksTheNextLevel()
    {
        GameSaveData.Instance.Stars = 0;
        Level(1);
        // With one task left, parking in the passenger bay becomes the winning task. At 10.7
        // seconds the sound has started but the dialog has not yet appeared.
        Game.objectives = 1;
        Run("move Car 20 0 0", "wait 10.7");
        Assert.True(Shown("LevelCompleteSound"));
        Assert.False(Shown("LevelComplete"));
        Run("wait 1.5");
        Assert.True(Shown("LevelComplete"));
        Assert.True(Shown("Star3"));
        Assert.Equal(3, GameSaveData.Instance.Stars);
        Assert.Equal(2, GameSaveData.Instance.unlockLevel);
        Assert.Equal(2, PlayerPrefs.GetInt(AppConstants.LEVEL_COUNTER_TO_UNLOCK));
    }

    /// <summary>
    /// The star thresholds are 50, 30 and 10 percent of the time left. Each one is tried at the
    /// threshold and just below it.
    /// </summary>
    [Theory]
    [InlineData(50f, 3)]
    [InlineData(49.9f, 2)]
    [InlineData(30f, 2)]
    [InlineData(29.9f, 1)]
    [InlineData(10f, 1)]
    [InlineData(9.9f, 0)]
    public void StarsFollowTheShareOfTimeLeft(float percent, int stars)
    {
        GameSaveData.Instance.Stars = 0;
        Level(1);
        // Level 1 has 165 seconds in all, so 50 percent sets 82.5 seconds left (3 stars) and 29.9
        // percent sets 49.335 seconds (1 star).
        Clock("currentTime").SetValue(Controller, 165 * percent / 100);
        FinishLastTask();
        Assert.Equal(stars, GameSaveData.Instance.Stars);
    }

    [Fact]
    public void OnlyWinningTheHighestUnlockedLevelUnlocksTheNext()
    {
        // Level 2 is already unlocked, so winning level 1 must not raise unlockLevel past 2.
        Level(1, unlocked: 2);
        FinishLastTask();
        Assert.Equal(2, GameSaveData.Instance.unlockLevel);

        // Level 2 is the last level: it shows GameComplete, and NextLevel loads no scene and keeps
        // currentLevel at 2.
        Level(2);
        FinishLastTask();
        Assert.True(Shown("GameComplete"));
        Assert.True(Shown("GameStar1"));
        Assert.False(Shown("LevelComplete"));
        int loads = Engine.SceneLoads;
        Controller.NextLevel();
        Run("wait 0.1");
        Assert.Equal(loads, Engine.SceneLoads);
        Assert.Equal(2, Game.currentLevel);
    }

    [Fact]
    public void HittingAPassengerBeforePickupLosesAndUnlocksNothing()
    {
        // Stars are recorded first because earlier tests leave their own count behind.
        int stars = GameSaveData.Instance.Stars;
        Level(1);
        Run("move Car 0 0 30");
        Assert.True(Shown("LevelFailSound"));
        Assert.False(Shown("LevelFail"));
        Run("wait 1.2");
        Assert.True(Shown("LevelFail"));
        Assert.Equal("You Kill the Passenger", Get<Text>("Reason").text);
        // A timeScale near zero shows the game is frozen behind the fail dialog.
        Assert.True(Time.timeScale < 0.001f);
        Assert.Equal(1, GameSaveData.Instance.unlockLevel);
        Assert.Equal(1, PlayerPrefs.GetInt(AppConstants.LEVEL_COUNTER_TO_UNLOCK));
        Assert.Equal(stars, GameSaveData.Instance.Stars);
    }

    /// <summary>
    /// 166 seconds is just past level 1's 165. Only the time-up case has a reason to check, and
    /// only the move to z -30 clears the camera's car.
    /// </summary>
    [Theory]
    [InlineData("wait 166", "your time is up")]
    [InlineData("move Car 0 0 -30", null)]
    [InlineData("click GameOver", null)]
    public void TimeWaterAndTheGameOverButtonLoseTheLevel(string command, string reason)
    {
        Level(1);
        Run(command, "wait 1.2");
        Assert.True(Shown("LevelFail"));
        if (reason != null) Assert.Equal(reason, Get<Text>("Reason").text);
        Assert.Equal(command.Contains("-30"), Get<RCC_Camera>("MainCamera").playerCar == null);
        Assert.Equal(1, GameSaveData.Instance.unlockLevel);
    }

    [Fact]
    public void PassengerTouchedAfterABayAllowedPickupJustHides()
    {
        Level(1);
        // After boarding, pickup is allowed, so touching the road passenger hides it without
        // failing the level.
        ParkPassengers();
        Run("move Car 0 0 30", "wait 1.2");
        Assert.False(Shown("RoadPassenger"));
        Assert.False(Shown("LevelFail"));
    }

    [Fact]
    public void PauseStopsTheTimerAndAudioAndResumeUndoesIt()
    {
        Level(1);
        string time = Get<Text>("TimerText").text;
        Run("click Pause", "wait 3");
        Assert.True(Shown("PauseDialog"));
        Assert.True(AudioListener.pause);
        Assert.True(Time.timeScale < 0.001f);
        // The text read before pausing must be unchanged after 3 paused seconds, and it must
        // differ after 2 resumed seconds.
        Assert.Equal(time, Get<Text>("TimerText").text);
        Run("click Resume", "wait 2");
        Assert.False(Shown("PauseDialog"));
        Assert.False(AudioListener.pause);
        Assert.Equal(1, Time.timeScale);
        Assert.NotEqual(time, Get<Text>("TimerText").text);
    }

    [Fact]
    public void NextRetryAndMenuLoadTheirScenes()
    {
        Level(1);
        FinishLastTask();
        Run("click Next");
        Assert.Equal(2, Game.currentLevel);
        Assert.True(Exists("Level2") && !Exists("Level1"));
        // Retry must reload level 2, the level reached through Next, and not level 1.
        Run("click GameOver", "wait 1.2", "click Retry");
        Assert.True(Exists("Level2") && !Shown("LevelFail"));
        Run("click GameOver", "wait 1.2", "click Menu");
        Assert.Equal("MainMenu", Scene);
    }

    [Fact]
    public void ExtraTimeAddsFiveSeconds()
    {
        Level(1);
        // Pausing first keeps currentTime still between the two reads, so their difference is
        // exactly the 5 seconds added.
        Run("click Pause");
        float before = (float)Clock("currentTime").GetValue(Controller);
        Run("click AddTime");
        Assert.Equal(before + 5, (float)Clock("currentTime").GetValue(Controller));
    }

    [Fact]
    public void QuickTimerCountsDownAndFailsTheLevelAtZero()
    {
        Level(1);
        Run("call QuickTimer SetActive true", "wait 3");
        Assert.StartsWith("01:", Get<Text>("QuickTimerText").text);
        Run("wait 10");
        // After 10 more seconds the quick timer has reached zero and fails the level with the
        // time-up reason.
        Assert.Equal("00:00", Get<Text>("QuickTimerText").text);
        Assert.True(Shown("LevelFail"));
        Assert.Equal("your time is up", Get<Text>("Reason").text);
    }

    [Fact]
    public void PopupsSlideAndHideForEachShowingAndTheTitlePulses()
    {
        Level(2);
        // The popup runs twice to show the slide starts again for each showing: when hidden it is
        // back at y -400.
        for (int showing = 0; showing < 2; showing++)
        {
            Run("call FuelRefilled SetActive true", "call Popup SetActive true", "wait 1.5");
            Assert.True(Get<Image>("FuelRefilled").color.a < 1);
            Assert.True(Get<RectTransform>("FuelRefilled").anchoredPosition.y > -400);
            Assert.True(Shown("Popup"));
            Run("wait 1.6");
            Assert.False(Shown("FuelRefilled"));
            Assert.Equal(-400, Get<RectTransform>("FuelRefilled").anchoredPosition.y);
            Assert.False(Shown("Popup"));
        }

        Run("load MainMenu", "wait 1.3");
        // 1.3 seconds into MainMenu the title's pulse has shrunk it below scale 1.
        Assert.True(Get("Title").transform.localScale.x < 1);
    }
}
