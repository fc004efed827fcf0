/*
 * Tests how the play scene behaves by driving it through the Play helpers. Open loads a scene on
 * fresh prefs. Lines plays typed lines and returns what was printed. Shows checks which objects
 * are active. Assertions then read the static fields of myPlayController, Time.timeScale and
 * PlayerPrefs, so each check depends on the lines played before it.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class PlayTests : Play
{
    /// <summary>
    /// Looked up with Script on every call instead of being kept in a field, so it finds the
    /// controller of whichever scene the latest Open set up.
    /// </summary>
    static myPlayController Controller() => Script<myPlayController>();

    /// <summary>
    /// Brings scene 4 to game over: with levelTime at 1, waiting one second runs the countdown out.
    /// </summary>
    static void GameOver()
    {
        Open(4);
        Controller().levelTime = 1;
        Lines("wait 1");
    }

    [Fact]
    public void LevelStartsWithTheChosenCarAndItsCountdown()
    {
        // With car 2 and buttons mode chosen, only car 2's two forms and the button panel should
        // be active.
        Open(4, ("selectedCar", 2), ("mode", "buttons"));
        Shows("simpleCar2 flyingCar2 playercar buttonControls Flight controllerDg",
            "simpleCar0 flyingCar0 simpleCar1 flyingCar1 simpleCar3 flyingCar3 airPlane steeringControls instruction pauseDg gameOverDg levelCompleteDg");
        // For example, a start of 60 should become 59 after one second, and timerText should read
        // "59".
        var start = Controller().levelTime;
        Lines("wait 1");
        Assert.Equal(start - 1, Controller().levelTime);
        Assert.Equal((start - 1).ToString(), Get("timerText").GetComponent<Text>().text);
    }

    [Fact]
    public void ControlsFollowTheModeAndTheScene()
    {
        // Each tuple holds a mode, a scene and the expected visibility of the steering and button
        // panels. Buttons mode in scene 3 shows neither panel, so the scene matters as well as the
        // mode.
        foreach (var (mode, scene, steering, buttons) in new[] { ("steering", 4, true, false), ("buttons", 3, false, false), ("tilt", 4, false, false) })
        {
            Open(scene, ("mode", mode));
            Assert.Equal((steering, buttons), (Shown("steeringControls"), Shown("buttonControls")));
        }
        Open(11);
        Shows("instruction");
        // In scene 2 the countdown stays put for two seconds and time scale sits at 0.999999.
        Open(2);
        var start = Controller().levelTime;
        Lines("wait 2");
        Assert.Equal(start, Controller().levelTime);
        Assert.Equal(0.999999f, Time.timeScale);
    }

    [Fact]
    public void CountdownEndsInGameOverWithTargetsLeft()
    {
        Open(4);
        Controller().levelTime = 1;
        // Game over also prints an interstitial ad line.
        Assert.Contains("ad: interstitial", Lines("wait 1"));
        Assert.True(myPlayController.isGameOver);
        Shows("gameOverDg", "Controls");
        Assert.Equal(0, Time.timeScale);
    }

    [Fact]
    public void ClearingTheTargetsCompletesTheLevel()
    {
        // Stored progress starts at 3. Completing scene 5 raises it to 6.
        Open(5, ("levelComplete", 3));
        var start = Controller().levelTime;
        // Zeroing the static target count lets the next wait complete the level.
        myPlayController.no_of_cars = 0;
        Lines("wait 0.5");
        Assert.True(myPlayController.isLevelComplete);
        Assert.Equal(6, PlayerPrefs.GetInt("levelComplete"));
        // After half a second the dialog is still hidden. It appears within the next 0.6 seconds,
        // together with the ad, and the countdown has not moved.
        Shows("", "levelCompleteDg");
        Assert.Contains("ad: interstitial", Lines("wait 0.6"));
        Shows("levelCompleteDg", "Controls");
        Assert.Equal(0, Time.timeScale);
        Assert.Equal(start, Controller().levelTime);
    }

    [Fact]
    public void ProgressIsNeverLowered()
    {
        Open(12, ("levelComplete", 20));
        Lines("wait 0.1");
        Assert.True(myPlayController.isLevelComplete);
        Assert.Equal(20, PlayerPrefs.GetInt("levelComplete"));
    }

    static void Paused(bool paused)
    {
        // Paused means pauseDg is shown with controls hidden and time scale 0. Unpaused is the
        // reverse, with time scale 1.
        Shows(paused ? "pauseDg" : "Controls controllerDg", paused ? "Controls controllerDg" : "pauseDg");
        Assert.Equal(paused ? 0 : 1, Time.timeScale);
    }

    [Fact]
    public void EscapeAndThePauseButtonPause()
    {
        Open(4);
        Lines("key Escape");
        Paused(true);
        Lines("key Escape");
        Paused(false);
        // Only the pause button is checked for the ad line; Escape is not.
        Assert.Contains("ad: interstitial", Lines("click pauseButton"));
        Paused(true);
        Lines("click resumeButton");
        Paused(false);

        // Once the game is over, neither Escape nor the pause button opens pauseDg.
        GameOver();
        Lines("key Escape", "click pauseButton");
        Shows("", "pauseDg");
    }

    [Fact]
    public void SwitchSwapsTheFormsInPlace()
    {
        Open(4);
        // A car at (1,2,3) becomes a plane at about (1,2.627,3.53). Switching back puts the car at
        // about (1,2,2.98), not at its starting spot. The map follows whichever form is active.
        Get("playercar").transform.position = new Vector3(1, 2, 3);
        Lines("key G");
        Shows("airPlane", "playercar race brake");
        Near(new Vector3(1, 2.627f, 3.53f), Get("airPlane").transform.position);
        Assert.Same(Get("airPlane").transform, MapCanvasController.playerTransform);
        Lines("click changeMode");
        Shows("playercar race brake", "airPlane");
        Near(new Vector3(1, 2, 2.98f), Get("playercar").transform.position);
        Assert.Same(Get("playercar").transform, MapCanvasController.playerTransform);
    }

    [Fact]
    public void TouchButtonsSetAndClearTheirFlags()
    {
        Open(4);
        var buttons = new[] { ("isRaceBtn", "raceBtnDown", "raceBtnUp"), ("isBrakeBtn", "brakeBtnDown", "brakeBtnUp"),
            ("isReverseBtn", "reverseBtnDown", "reverseBtnUp"), ("isLeftBtn", "leftSteerBtnDown", "leftSteerBtnUp"), ("isRightBtn", "rightSteerDown", "rightSteerBtnUp") };
        foreach (var (flag, down, up) in buttons)
        {
            // The flags are static fields, so they are read through reflection with a null target.
            var field = typeof(myPlayController).GetField(flag);
            Lines("click " + down);
            Assert.True((bool)field.GetValue(null));
            Lines("click " + up);
            Assert.False((bool)field.GetValue(null));
        }
    }

    [Fact]
    public void ContinueAfterGameOverAddsFiftySecondsWhenTwentyOrFewerLeft()
    {
        GameOver();
        Lines("click rewardVideoButton");
        Shows("Controls", "gameOverDg");
        Assert.Equal(1, Time.timeScale);
        Assert.Equal(50, Controller().levelTime);
        // Twenty seconds left becomes 70. Twenty-one stays at 21.
        foreach (var (left, after) in new[] { (20, 70), (21, 21) })
        {
            Controller().levelTime = left;
            Lines("click rewardVideoButton");
            Assert.Equal(after, Controller().levelTime);
        }
    }

    [Fact]
    public void HomeRestartAndNextLoadTheirScenes()
    {
        Open(4);
        // Restart reloads scene 4 as level 2, next loads scene 5 as level 3, and home loads scene
        // 0.
        Assert.Contains("scene 4 level 2 loaded", Lines("click restartButton"));
        Assert.Contains("scene 5 level 3 loaded", Lines("click nextButtonMethod"));
        Assert.Contains("scene 0 mainMenu loaded", Lines("click homeButton"));
    }
}
