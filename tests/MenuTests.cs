/*
 * Checks the menu scenes and the saved progress behind them by loading MainMenu or LevelSelection,
 * clicking buttons by name and reading PlayerPrefs, GameSaveData and GameManager. Where a test
 * needs no saved prefs, as on a first launch, it calls PlayerPrefs.Load(null). The restart test
 * saves to a temp file, reloads it and uses Restart to drop the singletons, acting out a new
 * process. Platform and pref changes outlive a test in the shared world, so the tests that make
 * them undo them in finally blocks.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Play;

/// <summary>
/// MainMenu and LevelSelection: first launch, settings, level select, the kept environment and
/// saved progress.
/// </summary>
public class MenuTests
{
    /// <summary>
    /// The sprite name is what tells a selected button from an unselected one.
    /// </summary>
    static string Sprite(string button) => Get<Image>(button).sprite.name;

    /// <summary>
    /// Sets Singleton&lt;T&gt;'s private static instance field to null by reflection, so the object
    /// held so far is dropped, as it would be when a process ends.
    /// </summary>
    static void Restart<T>() where T : class, new() =>
        typeof(Singleton<T>).GetField("instance", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static).SetValue(null, null);

    [Fact]
    public void FirstLaunchMarksTheRunAndUnlocksLevelOneOnlyOnce()
    {
        PlayerPrefs.Load(null);
        Run("load MainMenu");
        Assert.True(PlayerPrefsBool.GetBool(AppConstants.IS_FIRST_TIME));
        Assert.Equal(1, PlayerPrefs.GetInt(AppConstants.LEVEL_COUNTER_TO_UNLOCK));

        // With the counter raised to 2, a second load must leave it at 2, which shows level one is
        // unlocked only on the first run.
        PlayerPrefs.SetInt(AppConstants.LEVEL_COUNTER_TO_UNLOCK, 2);
        Run("load MainMenu");
        Assert.Equal(2, PlayerPrefs.GetInt(AppConstants.LEVEL_COUNTER_TO_UNLOCK));
    }

    [Fact]
    public void PlayerPrefsBoolDefaultIsUsedOnlyForAKeyNeverSaved()
    {
        // A key never saved returns the given default, but a saved false wins over a default of
        // true.
        Assert.True(PlayerPrefsBool.GetBool("never saved", true));
        PlayerPrefsBool.SetBool("saved false", false);
        Assert.False(PlayerPrefsBool.GetBool("saved false", true));
    }

    [Fact]
    public void ExactlyOneControlButtonIsSelectedAndTheCarFollows()
    {
        Run("load MainMenu", "click Tilt");
        // The order is Steering, Arrow, Tilt, and exactly one of them is selected.
        Assert.Equal(new[] { "circle_unselected", "circle_unselected", "circle_selected" }, new[] { Sprite("Steering"), Sprite("Arrow"), Sprite("Tilt") });

        Level(1);
        Run("click Steering");
        Assert.Equal(new[] { "circle_selected", "circle_unselected", "circle_unselected" }, new[] { Sprite("Steering"), Sprite("Arrow"), Sprite("Tilt") });
        Assert.True(RCC_Settings.Instance.useSteeringWheelForSteering);
        Assert.False(RCC_Settings.Instance.useAccelerometerForSteering);
        Run("click Arrow");
        // Arrow clears both steering flags, leaving neither the wheel nor the accelerometer.
        Assert.False(RCC_Settings.Instance.useSteeringWheelForSteering || RCC_Settings.Instance.useAccelerometerForSteering);
    }

    [Fact]
    public void SoundButtonFlipsItsSpriteAndPausesTheAudio()
    {
        // Sound is turned on first so that the first click turns it off.
        Game.soundOff = false;
        Run("load MainMenu", "click Sound");
        Assert.Equal("sound_off", Sprite("Sound"));
        Assert.True(AudioListener.pause);
        Run("click Sound");
        Assert.Equal("sound_on", Sprite("Sound"));
        Assert.False(AudioListener.pause);
    }

    [Fact]
    public void LockedLevelsCantBeClickedAndBackOrEscapeReturns()
    {
        // Only level 1 is unlocked, so clicking Level2 must leave the scene unchanged.
        GameSaveData.Instance.unlockLevel = 1;
        Run("load LevelSelection", "click Level2");
        Assert.Equal("LevelSelection", Scene);
        Assert.False(Get<Button>("Level2").interactable);
        Assert.True(Shown("Level2Lock"));
        Assert.False(Shown("Level1Lock"));
        Run("click Back");
        Assert.Equal("MainMenu", Scene);

        // On the default platform Escape does nothing; only the Android platform makes it go back.
        Run("load LevelSelection", "key Escape");
        Assert.Equal("LevelSelection", Scene);
        try
        {
            Run("platform Android", "key Escape");
            Assert.Equal("MainMenu", Scene);
        }
        finally
        {
            // The platform is reset so later tests in the shared world don't run as Android.
            Application.platform = RuntimePlatform.LinuxPlayer;
        }
    }

    [Fact]
    public void ChoosingALevelShowsTheLoadingThenOpensItInCarrierMode()
    {
        // The mode starts as FreeMode so that the switch to carrier mode can be seen.
        Game.gameMode = MODE.FreeMode;
        GameSaveData.Instance.unlockLevel = 1;
        // 0.02 seconds lands mid-loading, with the bar between 0.1 and 0.9 and the wheel turned.
        Run("load LevelSelection", "click Level1", "wait 0.02");
        Assert.True(Shown("LoadingBG"));
        Assert.InRange(Get<Image>("LoadingBar").fillAmount, 0.1f, 0.9f);
        Assert.NotEqual(Quaternion.identity.z, Get("LoadingWheel").transform.rotation.z);
        Run("wait 0.1");
        Assert.Equal("GamePlay", Scene);
        Assert.Equal(MODE.carrierMode, Game.gameMode);
        Assert.Equal(1, Game.currentLevel);
    }

    [Fact]
    public void OnlyTheFirstEnvironmentSurvivesSceneLoads()
    {
        Run("load MainMenu");
        GameObject first = Get("Environment");
        Run("load MainMenu");
        Assert.Same(first, Get("Environment"));
        // The second load must keep the first object, and leave only one Environment.
        Assert.Single(Engine.Objects, o => o.name == "Environment");
    }

    [Fact]
    public void UnlockedLevelsAndStarsSurviveARestart()
    {
        string file = System.IO.Path.GetTempFileName();
        try
        {
            PlayerPrefs.Load(file);
            // With Stars at 0, finishing level 1 at full time gives exactly 3 stars.
            GameSaveData.Instance.Stars = 0;
            Level(1);
            FinishLastTask();
            PlayerPrefs.Save();

            // A new process: the saved file read again, and new shared state.
            PlayerPrefs.Load(file);
            Restart<GameManager>();
            Restart<GameSaveData>();
            Run("load LevelSelection");
            Assert.True(Get<Button>("Level2").interactable);
            Assert.Equal(3, GameSaveData.Instance.Stars);
        }
        finally
        {
            // Empty prefs are restored and the temp file is deleted even if an assertion fails.
            PlayerPrefs.Load(null);
            System.IO.File.Delete(file);
        }
    }
}
