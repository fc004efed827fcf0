/*
 * Plays the main menu through the same command lines as the console and checks what a player would
 * see: which objects are shown, the check mark's place, the volume, saved prefs and the scene that
 * ends up loaded. Most facts reopen scene 0 before each case, passing save values where the case
 * depends on progress, mode, volume or a reward.
 */
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class MenuTests : Play
{
    /// <summary>
    /// The check mark's local position tells the control mode: (-68, -64, 0) for tilt and (218,
    /// -64, 0) for buttons, as ControlModeIsSavedAndChecked asserts.
    /// </summary>
    static Vector3 Check() => Get("check").GetComponent<Image>().rectTransform.localPosition;
    static Text LockText() => Get("lockText").GetComponent<Text>();
    /// <summary>
    /// Starting from car0, n clicks on rightButton reach car n, as the carousel test shows.
    /// </summary>
    static void Select(int car) => Lines(Enumerable.Repeat("click rightButton", car).ToArray());

    [Fact]
    public void MenuOpensAsTheSaveSays()
    {
        Open(0, ("mode", "tilt"), ("volume", 1), ("levelComplete", 5), ("rewarded", 1));
        Assert.Equal(new Vector3(-68, -64, 0), Check());
        Assert.Equal(1, AudioListener.volume);
        Shows("soundOn lockButton4 menuBtns", "soundOff lockButton3 settingDg helpDg quitDg levelSelectionDg modeSelectionDg");
        // The rewarded value is used up when the menu opens.
        Assert.False(Engine.prefs.ContainsKey("rewarded"));

        Open(0);
        // With no volume saved the menu starts muted, unlike the first open with volume 1.
        Assert.Equal(0, AudioListener.volume);
        Shows("soundOff", "soundOn");
        Assert.Equal(new Vector3(218, -64, 0), Check());
    }

    [Fact]
    public void LevelLockHidesOnceProgressPassesItsLevelPlusOne()
    {
        for (int progress = 2; progress <= 22; progress++)
        {
            Open(0, ("levelComplete", progress));
            // Worked case: progress 5 hides lockButton2 and lockButton3 and shows lockButton4 to
            // lockButton20, since 5 <= level + 1 first holds at level 4.
            for (int level = 2; level <= 20; level++) Assert.Equal(progress <= level + 1, Shown("lockButton" + level));
        }
    }

    [Fact]
    public void DialogsOpenAndEscapeStepsBack()
    {
        Open(0);
        Lines("click rightButton", "click playButton");
        Shows("modeSelectionDg", "menuBtns");
        Lines("click careerButton");
        Assert.Equal(1, PlayerPrefs.GetInt("selectedCar"));
        Shows("levelSelectionDg");
        Lines("key Escape");
        Shows("modeSelectionDg", "levelSelectionDg");
        Lines("key Escape");
        Shows("menuBtns", "modeSelectionDg");
        Lines("click settingButton");
        Shows("settingDg");
        Lines("key Escape", "click helpButton");
        Shows("helpDg", "settingDg");
        // The first Escape closes help; the second, from the bare menu, opens the quit dialog and
        // hides menuBtns.
        Lines("key Escape", "key Escape");
        Shows("quitDg", "helpDg menuBtns");
        Lines("key Escape");
        Shows("menuBtns", "quitDg");
        Lines("key Escape");
        Assert.Contains("quit", Lines("click yesButton"));
        Assert.True(Engine.quit);
    }

    [Fact]
    public void CarouselWrapsBothWaysAndShowsLocks()
    {
        Open(0);
        // The first text ends in a space, and the tuple comparison matches it exactly.
        var lockTexts = new[] { "Clear Level 3 ", "Clear Level 8", "Clear Level 11" };
        for (int car = 1; car <= 3; car++)
        {
            Lines("click rightButton");
            Shows("car" + car, "car0 playBtn");
            Assert.Equal((true, lockTexts[car - 1]), (LockText().enabled, LockText().text));
        }
        Lines("click rightButton");
        Shows("car0 playBtn", "car1 car2 car3");
        Assert.False(LockText().enabled);
        Lines("click leftButton");
        Shows("car3", "car0");
    }

    [Fact]
    public void CarsUnlockAtTheirProgressOrWhenRewarded()
    {
        foreach (var (car, progress) in new[] { (1, 5), (2, 10), (3, 13) })
        {
            // Each car stays locked one level short of its threshold, 5, 10 and 13 for cars 1 to
            // 3, and unlocks at it.
            Open(0, ("levelComplete", progress - 1));
            Select(car);
            Shows("", "playBtn");
            Open(0, ("levelComplete", progress));
            Select(car);
            Shows("playBtn");
            Open(0, ("levelComplete", progress - 1));
            // Set after the menu has opened, so the reward is read when the car is selected, not
            // only at opening.
            PlayerPrefs.SetInt("rewarded", car);
            Select(car);
            Shows("playBtn");
        }
    }

    [Fact]
    public void ControlModeIsSavedAndChecked()
    {
        Open(0);
        Lines("click tiltControl");
        Assert.Equal(("tilt", "false"), (PlayerPrefs.GetString("mode"), PlayerPrefs.GetString("firstTimePlay")));
        Assert.Equal(new Vector3(-68, -64, 0), Check());
        Lines("click buttonsControl");
        Assert.Equal("buttons", PlayerPrefs.GetString("mode"));
        Assert.Equal(new Vector3(218, -64, 0), Check());
    }

    [Fact]
    public void SoundButtonsMuteAndUnmute()
    {
        Open(0, ("volume", 1));
        Lines("click soundOnButton");
        Assert.Equal((0, 0), (AudioListener.volume, PlayerPrefs.GetInt("volume", 1)));
        Shows("soundOff", "soundOn");
        Lines("click soundOffButton");
        Assert.Equal((1, 1), (AudioListener.volume, PlayerPrefs.GetInt("volume")));
        Shows("soundOn", "soundOff");
    }

    [Fact]
    public void LevelButtonsAskForAnAdAndLoadTheirScene()
    {
        for (int level = 1; level <= 20; level++)
        {
            Open(0);
            var loading = Get("loadingImage");
            Assert.Contains("ad: interstitial", Lines($"click level{level}_Button"));
            Assert.True(loading.activeSelf);
            // Level n is scene n + 2, since scene 2 is free flight.
            Assert.Equal(level + 2, Application.loadedLevel);
        }
    }

    [Fact]
    public void FreeFlightAsksForItsAdOnlyOncePerRun()
    {
        // ftAd is a private static that survives scene loads and earlier facts; setting it to true
        // lets the next free flight ask for an ad.
        typeof(menuController).GetField("ftAd", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, true);
        Open(0);
        var loading = Get("loadingImage");
        Assert.Contains("ad: interstitial", Lines("click rightButton", "click freeFlightButton"));
        Assert.True(loading.activeSelf);
        Assert.Equal(1, PlayerPrefs.GetInt("selectedCar"));
        Assert.Equal((2, "freeFlyMode"), (Application.loadedLevel, Application.loadedLevelName));
        Open(0);
        // Reloading the menu does not reset the flag, so this second free flight asks for no ad.
        Assert.DoesNotContain("ad:", Lines("click freeFlightButton"));
    }

    [Fact]
    public void MoreGamesOpensTheStore()
    {
        Open(0);
        Assert.Contains("open URL https://play.google.com/store/apps/developer?id=SampleStudio", Lines("click moreButton"));
    }
}
