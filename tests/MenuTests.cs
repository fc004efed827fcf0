using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class MenuTests : Play
{
    static float CheckX() => Get("check").GetComponent<Image>().rectTransform.localPosition.x;
    static Text LockText() => Get("lockText").GetComponent<Text>();
    static void Select(int car) => Lines(Enumerable.Repeat("click rightButton", car).ToArray());

    [Fact]
    public void MenuOpensAsTheSaveSays()
    {
        Open(0, ("mode", "tilt"), ("volume", 1), ("levelComplete", 5), ("rewarded", 1));
        Assert.Equal(new Vector3(-68, -64, 0), Get("check").GetComponent<Image>().rectTransform.localPosition);
        Assert.Equal(1, AudioListener.volume);
        Assert.True(Shown("soundOn"));
        Assert.False(Shown("soundOff"));
        Assert.False(Shown("lockButton3"));
        Assert.True(Shown("lockButton4"));
        Assert.False(Engine.prefs.ContainsKey("rewarded"));
        Assert.True(Shown("menuBtns"));
        Assert.All(new[] { "settingDg", "helpDg", "quitDg", "levelSelectionDg", "modeSelectionDg" }, d => Assert.False(Shown(d)));

        Open(0);
        Assert.Equal(0, AudioListener.volume);
        Assert.True(Shown("soundOff"));
        Assert.Equal(218, CheckX());
    }

    [Fact]
    public void LevelLockHidesOnceProgressPassesItsLevelPlusOne()
    {
        for (int progress = 2; progress <= 22; progress++)
        {
            Open(0, ("levelComplete", progress));
            for (int level = 2; level <= 20; level++) Assert.Equal(progress <= level + 1, Shown("lockButton" + level));
        }
    }

    [Fact]
    public void DialogsOpenAndEscapeStepsBack()
    {
        Open(0);
        Lines("click rightButton", "click playButton");
        Assert.True(Shown("modeSelectionDg"));
        Assert.False(Shown("menuBtns"));
        Lines("click careerButton");
        Assert.Equal(1, PlayerPrefs.GetInt("selectedCar"));
        Assert.True(Shown("levelSelectionDg"));
        Lines("key Escape");
        Assert.True(Shown("modeSelectionDg"));
        Assert.False(Shown("levelSelectionDg"));
        Lines("key Escape");
        Assert.True(Shown("menuBtns"));
        Assert.False(Shown("modeSelectionDg"));
        foreach (var (button, dialog) in new[] { ("settingButton", "settingDg"), ("helpButton", "helpDg") })
        {
            Lines("click " + button);
            Assert.True(Shown(dialog));
            Lines("key Escape");
            Assert.False(Shown(dialog));
        }
        Lines("key Escape");
        Assert.True(Shown("quitDg"));
        Lines("key Escape");
        Assert.False(Shown("quitDg"));
        Assert.True(Shown("menuBtns"));
        Lines("key Escape");
        Assert.Contains("quit", Lines("click yesButton"));
        Assert.True(Engine.quit);
    }

    [Fact]
    public void CarouselWrapsBothWaysAndShowsLocks()
    {
        Open(0);
        var lockTexts = new[] { "Clear Level 3 ", "Clear Level 8", "Clear Level 11" };
        for (int car = 1; car <= 4; car++)
        {
            Lines("click rightButton");
            for (int other = 0; other < 4; other++) Assert.Equal(other == car % 4, Shown("car" + other));
            Assert.Equal(car == 4, Shown("playBtn"));
            Assert.Equal(car < 4, LockText().enabled);
            if (car < 4) Assert.Equal(lockTexts[car - 1], LockText().text);
        }
        Lines("click leftButton");
        Assert.True(Shown("car3"));
        Assert.False(Shown("car0"));
    }

    [Fact]
    public void CarsUnlockAtTheirProgressOrWhenRewarded()
    {
        foreach (var (car, progress) in new[] { (1, 5), (2, 10), (3, 13) })
        {
            Open(0, ("levelComplete", progress - 1));
            Select(car);
            Assert.False(Shown("playBtn"));
            Open(0, ("levelComplete", progress));
            Select(car);
            Assert.True(Shown("playBtn"));
            Open(0, ("levelComplete", progress - 1));
            PlayerPrefs.SetInt("rewarded", car);
            Select(car);
            Assert.True(Shown("playBtn"));
        }
    }

    [Fact]
    public void ControlModeIsSavedAndChecked()
    {
        Open(0);
        Lines("click tiltControl");
        Assert.Equal("tilt", PlayerPrefs.GetString("mode"));
        Assert.Equal("false", PlayerPrefs.GetString("firstTimePlay"));
        Assert.Equal(-68, CheckX());
        Lines("click buttonsControl");
        Assert.Equal("buttons", PlayerPrefs.GetString("mode"));
        Assert.Equal(218, CheckX());
    }

    [Fact]
    public void SoundButtonsMuteAndUnmute()
    {
        Open(0, ("volume", 1));
        Lines("click soundOnButton");
        Assert.Equal(0, AudioListener.volume);
        Assert.Equal(0, PlayerPrefs.GetInt("volume", 1));
        Assert.True(Shown("soundOff"));
        Assert.False(Shown("soundOn"));
        Lines("click soundOffButton");
        Assert.Equal(1, AudioListener.volume);
        Assert.Equal(1, PlayerPrefs.GetInt("volume"));
        Assert.True(Shown("soundOn"));
        Assert.False(Shown("soundOff"));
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
            Assert.Equal(level + 2, Application.loadedLevel);
        }
    }

    [Fact]
    public void FreeFlightAsksForItsAdOnlyOncePerRun()
    {
        typeof(menuController).GetField("ftAd", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, true);
        Open(0);
        var loading = Get("loadingImage");
        var printed = Lines("click rightButton", "click freeFlightButton");
        Assert.Contains("ad: interstitial", printed);
        Assert.True(loading.activeSelf);
        Assert.Equal(1, PlayerPrefs.GetInt("selectedCar"));
        Assert.Equal((2, "freeFlyMode"), (Application.loadedLevel, Application.loadedLevelName));
        Open(0);
        Assert.DoesNotContain("ad:", Lines("click freeFlightButton"));
    }

    [Fact]
    public void MoreGamesOpensTheStore()
    {
        Open(0);
        Assert.Contains("open URL https://play.google.com/store/apps/developer?id=SampleStudio", Lines("click moreButton"));
    }
}
