/*
 * Checks the game through Host, as the console loop does. Each test seeds saved levels and music,
 * loads the menu, sends comma-separated commands followed by one simulated second, and inspects
 * flags, camera x, prefs and the ad count. Prefs, the static mainMenu fields and the ad count
 * outlive a test, so the constructor and Open reset the parts the tests read.
 */
using System;
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class GameTests
{
    public GameTests()
    {
        Application.buildScene = Host.Build;
        AdsManager.Instance.interstitials = 0;
    }

    static mainMenu Open(int levels, int music, string actions)
    {
        PlayerPrefs.SetInt("levels", levels);
        PlayerPrefs.SetInt("music", music);
        Application.LoadLevel(0);
        Host.Wait(0.1f);
        Act(actions);
        return Get<mainMenu>("Menu");
    }

    static void Act(string actions)
    {
        foreach (var action in actions.Split(',', StringSplitOptions.RemoveEmptyEntries))
        {
            Host.Act(action);
        }
        // Commands in one call run back to back with no frame between them; the second passes only
        // after the last one.
        Host.Wait(1);
    }

    static T Get<T>(string name) where T : Component => GameObject.Find(name)?.GetComponent<T>();

    static void At(Transform campos, mainMenu m) => Assert.Equal(campos.position.x, m.mainCam.position.x, 0.5);

    static void Sound(mainMenu m, int music)
    {
        Assert.Equal(music == 1, AudioListener.pause);
        Assert.Same(m.SoundONOFF[music], m.musicButton.GetComponent<Image>().sprite);
    }

    [Fact]
    public void OpeningTheMenuReadsSoundAndUnlocksLevels()
    {
        var m = Open(2, 1, "");
        Sound(m, 1);
        for (int i = 0; i < 20; i++)
        {
            // With 2 levels saved, buttons 0 to 2 (levels 1 to 3) are expected open and the rest
            // locked.
            Assert.Equal(i <= 2, m.LevelSelectionPanel.transform.GetChild(i).GetComponent<Button>().interactable);
        }
        At(m.campos1, m);
    }

    [Fact]
    public void StartShowsTheFirstCarAndBackReturns()
    {
        var m = Open(0, 0, "start");
        Assert.True(m.carPanel.activeSelf);
        At(m.campos2, m);
        Act("back");
        Assert.False(m.carPanel.activeSelf);
        At(m.campos1, m);
        Act("start,play,back");
        Assert.False(m.LevelSelectionPanel.activeSelf);
    }

    [Theory]
    [InlineData("start,next", 3)]
    [InlineData("start,next,next", 6)]
    [InlineData("start,prev,prev", 9)]
    [InlineData("start,prev", 15)]
    public void LockedCarsShowTheirUnlockLevel(string actions, int level)
    {
        // Runs one level short and then exactly at the unlock level. Short hides Play and shows
        // Unlock Level N; at the level it is the reverse, with empty text.
        foreach (var levels in new[] { level - 1, level })
        {
            var m = Open(levels, 0, actions);
            Assert.Equal(levels == level, m.PlayCarButton.activeSelf);
            Assert.Equal(levels < level, m.carByText.transform.parent.gameObject.activeSelf);
            Assert.Equal(levels < level ? "Unlock Level " + level : "", m.carByText.text);
        }
    }

    [Fact]
    public void BrowsingWrapsAndTheFirstCarIsFree()
    {
        var m = Open(0, 0, "start,next,back,start");
        Assert.True(m.PlayCarButton.activeSelf);
        Assert.False(m.carByText.transform.parent.gameObject.activeSelf);
        // Prev from the first car is expected to wrap to campos6, and next from there back to
        // campos2.
        Act("prev");
        At(m.campos6, m);
        Act("next");
        At(m.campos2, m);
    }

    [Fact]
    public void PlayOpensLevelsAndALevelLoadsItsScene()
    {
        var m = Open(3, 0, "start,next,play");
        Assert.True(m.LevelSelectionPanel.activeSelf);
        Assert.False(m.carPanel.activeSelf);
        Assert.Equal(2, mainMenu.CurrentCar);
        // Checked with no wait, so Loading and the scene change are expected within this very
        // call.
        Host.Act("level 3");
        Assert.True(m.Loading.activeSelf);
        Assert.Equal(3, mainMenu.CurrentLevel);
        Assert.Equal(1, Application.loadedLevel);
        Open(0, 0, "level 7");
        Assert.Equal(2, Application.loadedLevel);
    }

    [Fact]
    public void SoundTogglesAndIsSaved()
    {
        var m = Open(0, 0, "sound");
        Sound(m, 1);
        Assert.Equal(1, PlayerPrefs.GetInt("music"));
        Act("sound");
        Sound(m, 0);
        Assert.Equal(0, PlayerPrefs.GetInt("music"));
    }

    [Fact]
    public void StoreLinksOpen()
    {
        var output = new StringWriter();
        Console.SetOut(output);
        Open(0, 0, "rateUs,more");
        // OpenURL prints here, so both links are expected in command order.
        Assert.Equal("https://play.google.com/store/apps/details?id=com.beldazo.car.parking\nhttps://play.google.com/store/search?q=drareria&c=apps&hl=en\n", output.ToString());
    }

    [Fact]
    public void FinishingCompletesTheLevelHalfASecondLater()
    {
        Open(2, 0, "level 4");
        var design = Get<GameDesign>("Scripts");
        Host.Act("finish");
        Host.Act("cone");
        // The cone hit after finish is expected to change nothing, and at 0.4 s the level is not
        // yet complete.
        Host.Wait(0.4f);
        Assert.False(design.LevelCompletePanel.activeSelf);
        Assert.False(Get<Rigidbody>("Car").isKinematic);
        Assert.Equal("cone", Get<Renderer>("cone").material.name);
        // The extra 0.2 s and Act's second pass the half second: panel shown, car stopped, saved
        // levels raised from 2 to 4, one ad.
        Act("wait 0.2");
        Assert.True(design.LevelCompletePanel.activeSelf);
        Assert.True(Get<Rigidbody>("Car").isKinematic);
        Assert.Equal(4, PlayerPrefs.GetInt("levels"));
        Assert.Equal(1, AdsManager.Instance.interstitials);
        Assert.False(design.LevelFailPanel.activeSelf);
        // Level 1, below the saved 4, leaves the saved value at 4.
        Open(4, 0, "level 1,finish");
        Assert.Equal(4, PlayerPrefs.GetInt("levels"));
    }

    [Fact]
    public void CrashingStopsTheCarFlashesAndFailsTwoSecondsLater()
    {
        Open(0, 0, "level 7");
        var design = Get<GameDesign>("Scripts");
        var cone = Get<Renderer>("cone");
        Host.Act("cone");
        Assert.True(Get<Rigidbody>("Car").isKinematic);
        Assert.Equal("collide", cone.material.name);
        Assert.False(Get<Animator>("obstacles").enabled);
        // By 0.6 s after the hit, the cone is expected back on its own material, and on the
        // collide one again by 1.1 s.
        Host.Wait(0.6f);
        Assert.Equal("cone", cone.material.name);
        Host.Wait(0.5f);
        Assert.Equal("collide", cone.material.name);
        Host.Wait(0.8f);
        Assert.False(design.LevelFailPanel.activeSelf);
        // At 1.9 s there is no failure yet; 0.2 s on it shows, and the barrier hit sent next turns
        // the barrier to the collide material.
        Act("wait 0.2,barrier");
        Assert.True(design.LevelFailPanel.activeSelf);
        Assert.Equal(1, AdsManager.Instance.interstitials);
        Assert.Equal("collide", Get<Renderer>("barrier").material.name);
        Act("wait 1");
        Assert.Equal(1, AdsManager.Instance.interstitials);
    }
}
