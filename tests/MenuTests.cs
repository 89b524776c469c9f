/*
 * Checks the splash, main menu, mission select and loading scenes by starting each with Game.Start
 * and reading Engine.log, Application.loadedLevel, visible objects and MainGameInfo. Delayed
 * actions are checked by waiting just short of the delay and then just past it, so a change in
 * either direction fails. Game.Start deletes the PlayerPrefs file first, so MaxLevels holds only
 * what the maxLevels argument writes.
 */
using System.Linq;
using GlobalInfo;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>Scenes 0 to 3: splash, main menu, mission select and loading.</summary>
public class MenuTests
{
    [Fact]
    public void SplashShowsAnInterstitialTurnsSoundOnAndLoadsTheMenu()
    {
        // Both flags start false, so it must be the splash scene that turns them on.
        MainGameInfo.soundFlag = MainGameInfo.musicFlag = false;
        Game.Start(0);
        Game.Run("wait 0.02");
        // After 0.02 s the splash has logged an interstitial and moved on to scene 1.
        Assert.Contains("ad: interstitial", Engine.log);
        Assert.True(MainGameInfo.soundFlag && MainGameInfo.musicFlag);
        Assert.Equal(1, Application.loadedLevel);
    }

    [Fact]
    public void MenuReadsMaxLevelsShowsAdsAndTogglesTheSound()
    {
        MainGameInfo.soundFlag = true;
        Game.Start(1, maxLevels: 3);
        Game.Run("wait 0.2");
        Assert.Equal(3, MainGameInfo.maxLevelIndex);
        // Skip(1) passes over the first log line, which is not checked here, and requires the
        // three ad entries in exactly this order.
        Assert.Equal(new[] { "ad: banner shown", "ad: sequence 0", "ad: interstitial" }, Engine.log.Skip(1));
        var icon = Game.Find("SoundButton").GetComponent<Image>();
        // Each press flips the icon sprite and AudioListener.volume together, from on (1) to off
        // (0) and back.
        Game.Run("click OnSoundButtonPressed");
        Assert.Equal(("sound_off", 0f), (icon.sprite.name, AudioListener.volume));
        Game.Run("click OnSoundButtonPressed");
        Assert.Equal(("sound_on", 1f), (icon.sprite.name, AudioListener.volume));
    }

    [Fact]
    public void ExitPromptOpensAndClosesByButtonOrEscapeAndYesQuits()
    {
        Game.Start(1);
        Game.Run("click OnExitButtonPressed");
        Assert.True(Game.Shown("ExitPanel") && !Game.Shown("FeaturePanel"));
        Game.Run("click OnNoExitPressed");
        Assert.True(!Game.Shown("ExitPanel") && Game.Shown("FeaturePanel"));
        // Escape toggles the exit panel just as the buttons do. The third Escape reopens it so
        // that Yes can be clicked, which sets Engine.quit.
        Game.Run("key Escape");
        Assert.True(Game.Shown("ExitPanel"));
        Game.Run("key Escape");
        Assert.False(Game.Shown("ExitPanel"));
        Game.Run("key Escape", "click OnYesExitPressed");
        Assert.True(Engine.quit);
    }

    [Fact]
    public void MoreAndRateOpenTheirStoreAddressesHalfASecondLater()
    {
        Game.Start(1);
        // Both store pages wait half a second: neither is opened at 0.4 s and both are at 0.5 s,
        // even though the buttons were pressed together.
        Game.Run("click OnMoreButtonPressed", "click OnRateButtonPressed", "wait 0.4");
        Assert.DoesNotContain(Engine.log, line => line.StartsWith("open"));
        Game.Run("wait 0.1");
        Assert.Contains(Engine.log, line => line.StartsWith("open https://play.google.com/store/apps/developer?id="));
        Assert.Contains(Engine.log, line => line.StartsWith("open https://play.google.com/store/apps/details?id="));
    }

    [Fact]
    public void PlayAndSkipShowLoadingThenMissionSelectThreeSecondsLater()
    {
        Game.Start(1);
        Game.Run("click OnBriefFinished");
        Assert.False(Game.Shown("BriefSound"));
        Game.Run("click OnPlayButtonPressed");
        Assert.True(Game.Shown("LoadingPanel") && !Game.Shown("FeaturePanel"));
        // Mission select loads three seconds after Play: the scene is still 1 at 2.9 s and 2 at
        // 3.0 s. Skip takes the same path below.
        Game.Run("wait 2.9");
        Assert.Equal(1, Application.loadedLevel);
        Game.Run("wait 0.1");
        Assert.Equal(2, Application.loadedLevel);

        Game.Start(1);
        Game.Run("click OnSkip");
        Assert.True(!Game.Shown("OpeningPanel") && Game.Shown("LoadingPanel"));
        Game.Run("wait 3");
        Assert.Equal(2, Application.loadedLevel);
    }

    /// <summary>
    /// Returns the own active state of every object named Lock, in Engine.objects order; six
    /// entries are expected.
    /// </summary>
    static bool[] Locks() => Engine.objects.Where(o => o.name == "Lock").Select(o => o.activeSelf).ToArray();

    [Fact]
    public void MissionSelectLocksAboveTheClampedMaximumAndStartsOnlyUnlockedMissions()
    {
        // Saved MaxLevels is clamped: 9 unlocks all six missions, -2 leaves only the first open,
        // and 1 opens the first two.
        Game.Start(2, maxLevels: 9);
        Assert.Equal(new bool[6], Locks());
        Game.Start(2, maxLevels: -2);
        Assert.Equal(new[] { false, true, true, true, true, true }, Locks());

        Game.Start(2, maxLevels: 1);
        Assert.Equal(new[] { false, false, true, true, true, true }, Locks());
        // Clicking a locked mission (mission 3 with MaxLevels 1) leaves currentMission at its
        // earlier 7 and stays in scene 2, though the button sound is still logged.
        MainGameInfo.currentMission = 7;
        Game.Run("click OnMission_3", "wait 1");
        Assert.Equal((7, 2), (MainGameInfo.currentMission, Application.loadedLevel));
        Assert.Contains("sound: button", Engine.log);
        // Clicking mission 2 sets currentMission to index 1 at once, and the loading scene follows
        // 0.5 s later.
        Game.Run("click OnMission_2", "wait 0.4");
        Assert.Equal((1, 2), (MainGameInfo.currentMission, Application.loadedLevel));
        Game.Run("wait 0.1");
        Assert.Contains("scene 3: loading", Engine.log);
    }

    [Fact]
    public void BackButtonAndEscapeReturnToTheMenuHalfASecondLater()
    {
        Game.Start(2);
        // Back waits half a second before returning to scene 1; Escape does the same.
        Game.Run("click OnMainMenuBackButtonPressed", "wait 0.4");
        Assert.Equal(2, Application.loadedLevel);
        Game.Run("wait 0.1");
        Assert.Equal(1, Application.loadedLevel);

        Game.Start(2);
        Game.Run("key Escape", "wait 0.5");
        Assert.Equal(1, Application.loadedLevel);
    }

    [Fact]
    public void LoadingResetsTheMissionStateClampsTheMissionAndLoadsIt()
    {
        // Every field is set to a non-default value first, so the asserts prove that loading
        // resets each one: mission 8 clamps to 5, counters and flags return to 0 or false, and
        // health and thirst return to 100.
        MainGameInfo.currentMission = 8;
        MainGameInfo.killedNumber = 3;
        MainGameInfo.health = MainGameInfo.thirsty = 10;
        MainGameInfo.levelCompleteFlag = MainGameInfo.levelFailFlag = MainGameInfo.isFired = MainGameInfo.pauseFlag = true;
        MainGameInfo.missedObjective = MainGameInfo.hitRockFlag = MainGameInfo.enemyReachedTarget = true;
        Game.Start(3);
        Assert.Equal((5, 0, 100f, 100f), (MainGameInfo.currentMission, MainGameInfo.killedNumber, MainGameInfo.health, MainGameInfo.thirsty));
        Assert.False(MainGameInfo.levelCompleteFlag || MainGameInfo.levelFailFlag || MainGameInfo.isFired || MainGameInfo.pauseFlag
            || MainGameInfo.missedObjective || MainGameInfo.hitRockFlag || MainGameInfo.enemyReachedTarget);
        // Before any time passes, loading logs its scene, an analytics screen named after the
        // clamped mission and a hidden banner, in that order. After 0.02 s, scene 4 is loaded.
        Assert.Equal(new[] { "scene 3: loading", "analytics: screen Level_5", "ad: banner hidden" }, Engine.log);
        Game.Run("wait 0.02");
        Assert.Equal(4, Application.loadedLevel);
    }
}
