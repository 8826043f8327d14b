/*
 * Checks the fuel bar of level 1 through the Play helpers: it drains over time, and a low bar
 * opens the fuel station and slides the alert in. A long enough stop at the station stops the
 * timer, refills the bar and closes the station again. The low-fuel alert comes once per fill, and
 * an empty bar fails the level with its reason shown.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Play;

/// <summary>
/// The fuel bar: its drain, the low-fuel alert, the stations and running out.
/// </summary>
public class FuelTests
{
    static Image Fuel => Get<Image>("FuelFill");
    static bool StationOpen => Get<BoxCollider>("FuelStation").enabled;

    [Fact]
    public void LowFuelOpensTheStationsWhichRefillTheBar()
    {
        Game.fuelOutIndication = true;
        Level(1);
        Assert.Equal(1, Fuel.fillAmount);
        Assert.False(StationOpen);
        Run("wait 3");
        Assert.True(Fuel.fillAmount < 1);

        // Set just above half, so that three seconds of drain carry the bar across the point where
        // the station opens.
        Fuel.fillAmount = 0.5005f;
        Run("wait 3");
        Assert.True(StationOpen);
        Assert.True(Get<RectTransform>("FuelAlert").anchoredPosition.y < 950);
        Run("wait 4");
        Assert.StartsWith("you are running out of fuel", Get<Text>("FuelAlertText").text);

        // A two-second stop at z 60 before driving on to 80 must leave the station open; only the
        // longer stop that follows refuels.
        Run("move Car 0 0 60", "wait 2", "move Car 0 0 80", "wait 5");
        Assert.True(StationOpen);
        Run("move Car 0 0 60", "wait 1");
        string time = Get<Text>("TimerText").text;
        Run("wait 5");
        Assert.Equal(time, Get<Text>("TimerText").text);
        Run("wait 8");
        Assert.True(Fuel.fillAmount > 0.99f);
        Assert.True(Shown("FuelRefilled"));
        Assert.False(StationOpen);
        Assert.NotEqual(time, Get<Text>("TimerText").text);
        Assert.True(Fuel.fillAmount < 1);

        Fuel.fillAmount = 0.5005f;
        Run("wait 3");
        Assert.True(StationOpen);
    }

    [Fact]
    public void TheLowFuelAlertComesOnlyOnce()
    {
        Level(1);
        Fuel.fillAmount = 0.45f;
        Run("wait 6");
        // Station and alert are put back by hand, so they would open and move again only if a
        // second alert were sent.
        Get<BoxCollider>("FuelStation").enabled = false;
        Get<RectTransform>("FuelAlert").anchoredPosition = new Vector2(0, 950);
        Fuel.fillAmount = 0.4f;
        Run("wait 3");
        Assert.False(StationOpen);
        Assert.Equal(950, Get<RectTransform>("FuelAlert").anchoredPosition.y);
    }

    [Fact]
    public void RunningOutOfFuelLosesTheLevel()
    {
        Level(1);
        // A few seconds of drain empty a bar this low.
        Fuel.fillAmount = 0.0015f;
        Run("wait 6");
        Assert.True(Shown("LevelFail"));
        Assert.Equal("Ran Out of Fuel", Get<Text>("Reason").text);
    }
}
