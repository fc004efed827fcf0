/*
 * Plays scene 4, level 2, and other level scenes through command lines and checks the play
 * scripts' effects: bullets from Ctrl, pickups, the minimap needle, the cutscene mover and door,
 * the base timer and the follower. Waits are in seconds and become frames of 0.05 s.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class ObjectTests : Play
{
    /// <summary>
    /// Instantiate names each clone after its original plus (Clone), so counting that name counts
    /// bullets fired.
    /// </summary>
    static int Bullets() => Engine.objects.Count(o => o.name == "bullet(Clone)");
    static float NeedleAngle() => Get("needle").transform.eulerAngles.z;

    [Fact]
    public void CtrlFiresOncePerFireRateAndOnlyAsACar()
    {
        Open(4);
        Get("muzzle").transform.position = new Vector3(5, 1, 0);
        Assert.Contains("sound: fire played", Lines("key LeftControl"));
        Assert.Equal(new Vector3(5, 1, 0), Get("bullet(Clone)").transform.position);
        Lines("key LeftControl");
        Assert.Equal(1, Bullets());
        // wait 0.5 runs 10 frames, enough for a second shot, while the press right after the first
        // shot added none.
        Lines("wait 0.5", "key LeftControl");
        Assert.Equal(2, Bullets());
        // After key G the player flies, and Ctrl no longer fires.
        Lines("wait 0.5", "key G", "key LeftControl");
        Assert.Equal(2, Bullets());
    }

    [Fact]
    public void PickupsFinishSpeedUpAndShowFlyInstructions()
    {
        EVP.EngineScript.racePressed = true;
        Open(4, ("volume", 1));
        Assert.Equal(1, AudioListener.volume);
        // Starting the level clears the flag set before it was opened.
        Assert.False(EVP.EngineScript.racePressed);
        var speedUp = Get("speedUp");
        Lines("enter playercar speedUp");
        // The destroy lands at the end of the frame, after which the pickup compares equal to
        // null.
        Assert.True(speedUp == null);
        EVP.EngineScript.racePressed = false;
        Lines("wait 0.05");
        Assert.True(EVP.EngineScript.racePressed);
        Lines("enter playercar fly");
        Assert.True(Get("fly").GetComponent<flyInstructions>().enabled);
        Lines("enter playercar finish");
        Assert.True(myPlayController.isLevelComplete);
    }

    [Fact]
    public void NeedleTurnsAgainstTheActiveFormsYaw()
    {
        Open(4);
        // The car starts at yaw 90, so the needle reads 360 - 90 = 270; with the airplane at yaw
        // 30 after key G it reads 330.
        Assert.Equal(270, NeedleAngle(), 1);
        Lines("key G");
        Get("airPlane").transform.eulerAngles = new Vector3(0, 30, 0);
        Lines("wait 0.05");
        Assert.Equal(330, NeedleAngle(), 1);
        Lines("click restartButton", "wait 0.05");
        Assert.Same(Get("playercar").transform, MapCanvasController.playerTransform);
        Assert.Equal(270, NeedleAngle(), 1);
    }

    [Fact]
    public void CutsceneMoverOpensTheDoorThenTurns()
    {
        Open(4);
        // 3.85 s is 77 frames: the door is not yet at 120 degrees, and the next frame puts it
        // there.
        Lines("wait 3.85");
        Assert.NotEqual(120, Get("door").transform.localEulerAngles.y, 1);
        Lines("wait 0.05");
        Assert.Equal(120, Get("door").transform.localEulerAngles.y, 1);
        Assert.Empty(Get("mover").GetComponent<Animator>().parameters);
        Lines("wait 0.05");
        Assert.True(Get("mover").GetComponent<Animator>().parameters["set"]);
        Assert.Equal(90, Get("mover").transform.localEulerAngles.y, 1);
        Near(new Vector3(0, 0, 8), Get("mover").transform.position);
    }

    [Fact]
    public void CutsceneHeadingFollowsTheScene()
    {
        var headings = new[] { (2, 180), (3, 180), (4, 90), (5, 180), (6, 180), (7, 180), (8, 90), (9, 90), (10, 90), (11, 0) };
        foreach (var (scene, heading) in headings)
        {
            Open(scene);
            Lines("wait 4.1");
            Assert.Equal(heading, Get("mover").transform.eulerAngles.y, 1);
        }
    }

    [Fact]
    public void LeavingTheBaseShowsTheGameOverReasonAfterTwoSecondsUnlessItStays()
    {
        Open(4);
        // A stay within 2 s of the exit keeps GameOverReason hidden through the next 2 s.
        Lines("exit playercar Base", "wait 1.5", "stay playercar Base", "wait 2");
        Shows("", "GameOverReason");
        // The exit's own frame and 38 more make 1.95 s, short of 2 s; the next 0.1 s crosses it.
        Lines("exit playercar Base", "wait 1.9");
        Shows("", "GameOverReason");
        Lines("wait 0.1");
        Shows("GameOverReason");
    }

    [Fact]
    public void FollowerKeepsToTheCubeUntilItIsDestroyed()
    {
        Open(4);
        Assert.Equal(new Vector3(0, 0, 20), Get("follower").transform.position);
        Get("speedUp").transform.position = new Vector3(1, 0, 20);
        Lines("enter follower Base");
        Assert.True(Fly.isGrounded);
        Assert.Equal(new Vector3(1, 0, 20), Get("follower").transform.position);
        Lines("exit follower Base");
        Assert.False(Fly.isGrounded);
        Lines("enter playercar speedUp", "wait 0.1");
        // Once the car has destroyed the pickup, the follower keeps its last position.
        Assert.Equal(new Vector3(1, 0, 20), Get("follower").transform.position);
    }
}
