/*
 * Plays levels through Play's text commands and then reads the scene: each test picks a level with
 * Level, moves the car or calls scene methods with Run, and advances time with wait before
 * checking objects, components and GameManager fields. The wait lengths are chosen to land before
 * or after a circle fill, fade or cutscene ends. Game.objectives counts the tasks still open:
 * level 1 starts at 3, boarding leaves 2, and each checkpoint entry and the parking bay lower it
 * by one. All tests share one engine world, so each one sets the state it relies on first.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Play;

/// <summary>
/// A level in play: its start, the bays, the checkpoint, the cutscenes, the objectives and the
/// scene events.
/// </summary>
public class LevelTests
{
    /// <summary>
    /// A bay's progress circle is the image named after the bay plus "Circle", so "PassengerBay"
    /// reads "PassengerBayCircle"; 0 means empty.
    /// </summary>
    static float Circle(string bay) => Get<Image>(bay + "Circle").fillAmount;
    static string Instruction => Get<Text>("InstructionText").text;

    [Fact]
    public void CarrierLevelStartsOnlyTheChosenLevelAtItsSpawnPoint()
    {
        // Stars is set first so the coin counter has a known value to show.
        GameSaveData.Instance.Stars = 7;
        Level(2);
        Run("wait 1");
        Assert.False(Exists("Level1"));
        Assert.Equal(100, Get("Car").transform.position.z);
        Assert.Equal(1, Get<CanvasGroup>("Controls").alpha);
        Assert.True(Shown("StartMarker"));
        Assert.False(Shown("Level2Bay"));
        Assert.Equal("Your passengers are boarding", Instruction);
        // totalTime is private, so it is read through Clock by reflection; the expected value is
        // written as minutes and seconds, 20 * 60 + 15 = 1215.
        Assert.Equal(20 * 60 + 15, (float)Clock("totalTime").GetValue(Get<GameController>("GameController")));
        Assert.Equal("7", Get<Text>("CoinsText").text);
        Assert.True(Shown("Decorations"));
        Assert.Equal("decorated_paint", Get<Renderer>("CarBody").material.name);

        // Decorations belong only to level 2, so loading level 1 hides them again.
        Level(1);
        Assert.False(Shown("Decorations"));
    }

    [Fact]
    public void FreeModeHidesTheFuelAndTheLevels()
    {
        // GameManager is shared across tests, so both fields are set before the scene loads.
        Game.sessionStatus = false;
        Game.gameMode = MODE.FreeMode;
        Run("load GamePlay");
        Assert.Equal("FREE", Get<Text>("TimerText").text);
        Assert.False(Shown("FuelBar"));
        Assert.False(Shown("Levels"));
        Assert.True(Shown("Car"));

        // Played directly on a desktop with isCarrier set, the scene plays the first level.
        UnityEngine.SceneManagement.SceneManager.LoadScene("GamePlay");
        // One frame after LoadScene puts the new GameController in place before isCarrier is set
        // on it.
        Engine.Frame();
        Get<GameController>("GameController").isCarrier = true;
        Run("wait 1");
        // Level 1's clock starts at 165 seconds (2:45), so one second later the timer reads 2:44
        // instead of "FREE".
        Assert.Equal("2:44", Get<Text>("TimerText").text);
    }

    [Fact]
    public void PassengerBayLocksTheCarBoardsThePassengersAndGivesControlBack()
    {
        Level(1);
        Run("move Car 20 0 0", "wait 4");
        Assert.False(Get<RCC_CarControllerV3>("Car").canControl);
        Assert.True(Get<Rigidbody>("Car").isKinematic);
        Assert.False(Shown("PassengerBayIcon"));
        Assert.False(Shown("PassengerBayCrowd"));
        Assert.True(Game.canPickUp);
        // The move to x 30 is tried while the car is locked. A position still at 20 shows the lock
        // held, and a full-alpha fader marks the cutscene's fade.
        Run("move Car 30 0 0", "wait 0.9");
        Assert.Equal(20, Get("Car").transform.position.x);
        Assert.Equal(1, Get<Image>("Fader").color.a);
        Run("wait 1.5");
        Assert.True(Shown("Passenger1"));
        Assert.Equal("Walk", Get<Animator>("Passenger1").lastTrigger);
        Run("wait 6");
        // Positions are compared as strings so that Vector3's rounded formatting absorbs small
        // float error at the walk's end point.
        Assert.Equal(new Vector3(19, 0, 1).ToString(), Get("Passenger1").transform.position.ToString());
        // Level 1's three tasks minus the boarding leave 2.
        Assert.Equal(2, Game.objectives);
        Assert.True(Get<RCC_CarControllerV3>("Car").canControl);
        Assert.True(Shown("Controls"));
        Assert.False(Shown("AnimationCamera"));
    }

    [Fact]
    public void BayCircleStopsWhenAWheelLeavesAMarkerAndEmptiesWhenTheCarLeaves()
    {
        Level(1);
        // 1.5 seconds is less than the full fill, so the circle is only partly filled.
        Run("move Car 20 0 0", "wait 1.5");
        float filled = Circle("PassengerBay");
        Assert.True(filled > 0);
        // At x 22 a wheel is off its marker: the fill must hold, neither growing nor resetting.
        Run("move Car 22 0 0", "wait 1");
        Assert.Equal(filled, Circle("PassengerBay"));
        Run("move Car 20 0 0", "wait 1.5");
        Assert.True(Circle("PassengerBay") > filled);

        // canPickUp is set by hand so leaving the bay can be shown to clear it.
        Game.canPickUp = true;
        // At z 20 the car has left the bay: the circle resets, and objectives stay at level 1's
        // starting 3.
        Run("move Car 20 0 20", "wait 3");
        Assert.Equal(0, Circle("PassengerBay"));
        Assert.False(Shown("PassengerBayUI"));
        Assert.False(Game.canPickUp);
        Assert.Equal(3, Game.objectives);
    }

    [Fact]
    public void LevelStartCutsceneThenParkingOnlyBayCompleteTheirTasks()
    {
        Level(2);
        // The level-start cutscene is started directly, so the controls are hidden and the
        // animation camera is on before any wait.
        Run("call GameLogic IsAimPlayOnStart");
        Assert.False(Shown("Controls"));
        Assert.True(Shown("AnimationCamera"));
        Run("wait 1");
        Assert.True(Shown("StartPassenger1"));
        Assert.Equal("Walk", Get<Animator>("StartPassenger1").lastTrigger);
        // After 4.5 seconds the fade out of the cutscene has begun; 1.5 more seconds ends it and
        // counts its task.
        Run("wait 3.5");
        Assert.True(Get<Image>("Fader").color.a > 0);
        Run("wait 1.5");
        Assert.Equal(1, Game.objectives);
        Assert.True(Shown("Controls"));
        Assert.False(Shown("AnimationCamera"));
        Assert.True(Shown("Level2Bay"));

        // The 2-second wait comes before the move. Then 4 seconds in Level2Bay completes the last
        // task, and the bay's collider is turned off.
        Run("wait 2", "move Car 20 0 100", "wait 4");
        Assert.Equal(0, Game.objectives);
        Assert.False(Get<BoxCollider>("Level2Bay").enabled);
    }

    [Fact]
    public void EachEntryIntoTheCheckpointCompletesATask()
    {
        Level(1);
        ParkPassengers();
        // Entering at (40,0,0), leaving to (40,0,10) and entering again count as two entries,
        // taking objectives from 2 to 1 and then 0.
        Run("move Car 40 0 0", "move Car 40 0 10");
        Assert.Equal(1, Game.objectives);
        Run("move Car 40 0 0");
        Assert.Equal(0, Game.objectives);
    }

    [Fact]
    public void EachTaskShowsTheNextObjectiveAndTheLastWins()
    {
        Level(1);
        Run("wait 1");
        Assert.Equal("Park in the passenger bay", Instruction);
        Assert.False(Shown("CheckPoint"));
        ParkPassengers();
        Assert.True(Shown("CheckPoint"));
        // The 4-second wait gives the instruction time to change to the checkpoint text.
        Run("wait 4");
        Assert.Equal("Drive through the checkpoint", Instruction);
        Run("move Car 40 0 0", "move Car 40 0 10");
        Assert.True(Shown("ParkingBay"));
        Assert.True(Shown("CheckPoint"));
        // The parking bay at x 60 takes the last task: 4 seconds there wins the level.
        Run("wait 2", "move Car 60 0 0", "wait 4");
        Assert.False(Shown("ParkingBay"));
        Assert.True(Game.gameWin);
        Assert.True(Shown("LevelCompleteSound"));
    }

    [Fact]
    public void SwitchingCarsMovesTheControlsToTheNewCar()
    {
        Level(1);
        // Switching to player 1 swaps which canvas group is visible and usable.
        Run("call GameController SwitchPlayer 1");
        Assert.Equal(0, Get<CanvasGroup>("Controls").alpha);
        Assert.Equal(1, Get<CanvasGroup>("Controls2").alpha);
        Assert.True(Get<CanvasGroup>("Controls2").interactable);
        Assert.True(Shown("Car2"));
        Assert.Equal(1, Game.currentPlayerIndex);
    }

    [Fact]
    public void DoorSlidesOpenAndClosedAlongItsLocalZ()
    {
        Level(2);
        // 2.2 seconds covers the slide, and the check allows 2 decimal places: open is local z 3,
        // closed is 0.
        Run("call Door DoorOpen", "wait 2.2");
        Assert.Equal(3, Get("Door").transform.localPosition.z, 2);
        Run("call Door DoorClose", "wait 2.2");
        Assert.Equal(0, Get("Door").transform.localPosition.z, 2);
    }

    [Fact]
    public void OnlyTheCurrentLevelsSplineIsKept()
    {
        Level(2);
        // Exists searches every engine object, so this shows Spline1 was removed and not merely
        // hidden.
        Assert.False(Exists("Spline1"));
        Assert.True(Exists("Spline2"));
    }

    [Fact]
    public void FuelBayMapIconHidesAndShows()
    {
        Level(1);
        Run("call FuelStation HideMiniMapItem");
        Assert.False(Shown("FuelStationIcon"));
        Run("call FuelStation ShowMiniMapItem");
        Assert.True(Shown("FuelStationIcon"));
    }
}
