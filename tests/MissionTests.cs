/*
 * Exercises the game scene from mission setup onward: the timed briefing, HUD meters and counters,
 * stick movement, sprint, sit, zoom, shooting, the win and fail paths, pause, the end-screen
 * buttons and the tutorial steps. Each case starts with Game.Mission, sometimes without skipping
 * the briefing, then feeds stick, click, key and wait commands through Run. Expected values follow
 * from rates and delays traced in the comments, so a changed speed, drain rate or delay shows up
 * as an exact mismatch.
 */
using System;
using System.Linq;
using GlobalInfo;
using UnityEngine;
using Xunit;

/// <summary>Scene 4: GameManager and the player.</summary>
public class MissionTests
{
    [Fact]
    public void MissionIsSetUpFromCurrentMissionAndBriefsForTenSecondsOrUntilSkipped()
    {
        // Mission index 3 gives 10 bullets and 270 s of game time and shows only its own mission,
        // briefing and camera path; the HUD and stick stay hidden while it briefs.
        Game.Mission(3, skip: false);
        Assert.Equal((10, 270f), (MainGameInfo.currentBulletCount, MainGameInfo.gameTime));
        Assert.True(Game.Shown("Mission3") && Game.Shown("Briefing3") && Game.Shown("CameraPath3"));
        Assert.False(Game.Shown("Mission2") || Game.Shown("HUD") || Game.Shown("TouchStick"));
        // The briefing lasts exactly ten seconds, with the clock, health and thirst frozen
        // throughout. At 10.0 s the HUD, stick, level number and minimap appear and the briefing
        // objects go.
        Game.Run("wait 9.9");
        Assert.False(Game.Shown("HUD"));
        Assert.Equal((270f, 100f, 100f), (MainGameInfo.gameTime, MainGameInfo.health, MainGameInfo.thirsty));
        Game.Run("wait 0.1");
        Assert.True(Game.Shown("HUD") && Game.Shown("TouchStick") && Game.Shown("LevelNum3") && Game.Shown("MiniMap"));
        Assert.False(Game.Shown("Briefing3") || Game.Shown("CameraPath3") || Game.Shown("BriefingCamera"));

        Game.Mission(3, skip: false);
        // Finishing the brief message only silences BriefSound3; Skip is what ends the briefing.
        Game.Run("click OnBriefMessageFinished");
        Assert.False(Game.Shown("BriefSound3"));
        Game.Run("click OnSkip");
        Assert.True(Game.Shown("HUD") && Game.Shown("LevelNum3") && !Game.Shown("Briefing3"));
    }

    [Fact]
    public void HudShowsTheStateWhileHungerAndThirstDrainDoubleRunningAndDrinkingRefills()
    {
        Game.Mission(1);
        // One second into mission index 1 the HUD reads 5 bullets, 13 enemies and 179 time. Health
        // has drained 0.51 and thirst 1.02, twice as fast.
        Game.Run("wait 1");
        Assert.Equal(("5", "13", "179"), (Game.Text("Bullets"), Game.Text("Enemies"), Game.Text("Time")));
        Assert.Equal(100 - 0.51f, MainGameInfo.health, 3);
        Assert.Equal(100 - 1.02f, MainGameInfo.thirsty, 3);
        Assert.Equal(MainGameInfo.health / 100, Game.Find("Health").GetComponent<UISlider>().value);
        Assert.Equal(MainGameInfo.health / 100, Game.Find("Hunger").GetComponent<UISprite>().fillAmount);
        Assert.Equal(MainGameInfo.thirsty / 100, Game.Find("Thirst").GetComponent<UISprite>().fillAmount);

        float health = MainGameInfo.health, thirst = MainGameInfo.thirsty;
        // Sprinting doubles both drains: 1.02 health and 2.04 thirst are lost in one second.
        Game.Run("stick 0 1", "click OnSprintPressed", "wait 1");
        Assert.Equal(1.02f, health - MainGameInfo.health, 3);
        Assert.Equal(2.04f, thirst - MainGameInfo.thirsty, 3);
        Game.Run("stick 0 0", "wait 90");
        Assert.Equal(MainGameInfo.gameTime / 181, Game.Find("TimeBar").GetComponent<UISprite>().fillAmount, 2);

        Game.Mission(1);
        // Walking back for 0.8 s, stopping and sitting sets waterTrigger. Over the next second
        // thirst rises by 1.5, and standing up and walking off clears the trigger.
        Game.Run("stick 0 -1", "wait 0.8", "stick 0 0", "wait 0.1", "click OnSitPressed");
        Assert.True(MainGameInfo.waterTrigger);
        thirst = MainGameInfo.thirsty;
        Game.Run("wait 1");
        Assert.Equal(1.5f, MainGameInfo.thirsty - thirst, 3);
        Game.Run("click OnSitReleased", "stick 0 1", "wait 1");
        Assert.False(MainGameInfo.waterTrigger);
    }

    [Fact]
    public void StickWalksAndTurnsThePlayer()
    {
        Game.Mission(1);
        // Walking covers 5 units a second, so one second forward reaches z 5. Right stick for 0.78
        // s turns the player to face +x while z stays 5, and pulling back then walks to x -5.
        Game.Run("stick 0 1", "wait 1");
        Assert.Equal(5f, Game.Player.position.z, 3);
        Game.Run("stick 1 0", "wait 0.78");
        Assert.Equal(5f, Game.Player.position.z, 3);
        Assert.Equal(1f, Game.Player.forward.x, 3);
        Game.Run("stick 0 -1", "wait 1");
        Assert.Equal(-5f, Game.Player.position.x, 2);
    }

    [Fact]
    public void SprintRunsFasterForSevenSecondsOrUntilTheStickStopsAndNotWhileSitting()
    {
        Game.Mission(1);
        // Sprint (key A) covers 10.2 units in the first second against 5 walking, and it lasts
        // seven seconds: still running at 6.9 s, stopped at 7.0 s, after which a second covers 5
        // again.
        Game.Run("stick 0 1", "key A", "wait 1");
        Assert.Equal(10.2f, Game.Player.position.z, 3);
        Game.Run("wait 5.9");
        Assert.True(MainGameInfo.runningFlag);
        Game.Run("wait 0.1");
        Assert.False(MainGameInfo.runningFlag);
        float z = Game.Player.position.z;
        Game.Run("wait 1");
        Assert.Equal(5f, Game.Player.position.z - z, 3);

        // Centring the stick ends the sprint within 0.02 s, and sprint cannot start while sitting.
        Game.Run("click OnSprintPressed", "stick 0 0", "wait 0.02");
        Assert.False(MainGameInfo.runningFlag);
        Game.Run("click OnSitPressed", "click OnSprintPressed");
        Assert.False(MainGameInfo.runningFlag);
    }

    [Fact]
    public void SitOnlyWhenStillThenStandAndJump()
    {
        Game.Mission(1);
        // Sit is refused while moving, and no trigger at all is recorded. Once the player is
        // still, sit fires SitFlag and the stick no longer moves them; releasing fires StandFlag
        // and walking resumes.
        Game.Run("stick 0 1", "wait 0.1", "click OnSitPressed");
        Assert.Null(Game.Trigger("Player"));
        Game.Run("stick 0 0", "wait 0.1", "click OnSitPressed");
        Assert.Equal("SitFlag", Game.Trigger("Player"));
        float z = Game.Player.position.z;
        Game.Run("stick 0 1", "wait 0.5");
        Assert.Equal(z, Game.Player.position.z);
        Game.Run("click OnSitReleased", "wait 0.5");
        Assert.Equal("StandFlag", Game.Trigger("Player"));
        Assert.True(Game.Player.position.z > z);
        Game.Run("click OnJumpPressed");
        Assert.Equal("JumpFlag", Game.Trigger("Player"));
    }

    [Fact]
    public void ZoomTogglesTheScopeAndPauseOrTheLevelsEndUndoesIt()
    {
        Game.Mission(0);
        var camera = Game.Find("PlayerCamera").GetComponent<Camera>();
        // Zoom switches the field of view between 60 and 20. Pausing resets a zoomed view to 60,
        // zoom is ignored while paused, and the winning shot also resets it.
        Game.Run("click OnZoomButtonPressed");
        Assert.Equal(20, camera.fieldOfView);
        Game.Run("click OnZoomButtonPressed");
        Assert.Equal(60, camera.fieldOfView);
        Game.Run("click OnZoomButtonPressed", "click OnPauseButtonPressed");
        Assert.Equal(60, camera.fieldOfView);
        Game.Run("click OnZoomButtonPressed");
        Assert.Equal(60, camera.fieldOfView);
        Game.Run("click OnResumeButtonPressed", "click OnZoomButtonPressed", "click OnShotButtonPressed", "wait 1");
        Assert.True(MainGameInfo.levelCompleteFlag);
        Assert.Equal(60, camera.fieldOfView);
    }

    [Fact]
    public void ShotSpendsABulletKillsByTheHeadDamagesByTheBodyAndTheLastBulletFailsLater()
    {
        // On mission index 0 a single shot spends one of 999 bullets and wins, so the later win
        // tests use that index.
        Game.Mission(0);
        Game.Run("click OnShotButtonPressed");
        Assert.Equal((998, true, 1), (MainGameInfo.currentBulletCount, MainGameInfo.isFired, MainGameInfo.killedNumber));

        Game.Mission(3);
        var crocodile = Game.Find("Crocodile Crawling").GetComponent<CrocodileBehaviour>();
        // A body shot on mission index 3 leaves the crawling crocodile at 40 of 100 health (60
        // damage), and the second shot kills it.
        Game.Run("click OnShotButtonPressed");
        Assert.Equal((9, 40f, 0), (MainGameInfo.currentBulletCount, crocodile.health, MainGameInfo.killedNumber));
        Game.Run("click OnShotButtonPressed");
        Assert.Equal(1, MainGameInfo.killedNumber);

        Game.Mission(1);
        MainGameInfo.currentBulletCount = 1;
        // With one bullet left, the second click finds none; the head-shot fail label appears five
        // seconds after running out, absent at 4.9 s.
        Game.Run("click OnShotButtonPressed", "click OnShotButtonPressed", "wait 4.9");
        Assert.Equal(0, MainGameInfo.currentBulletCount);
        Assert.False(Game.Shown("TakeHeadShotLabel"));
        Game.Run("wait 0.1");
        Assert.True(Game.Shown("TakeHeadShotLabel"));

        // A last bullet that wins the level does not bring that failure.
        Game.Mission(0);
        MainGameInfo.currentBulletCount = 1;
        Game.Run("click OnShotButtonPressed", "wait 6");
        Assert.True(MainGameInfo.levelCompleteFlag && !MainGameInfo.levelFailFlag);
    }

    [Fact]
    public void WinShowsTheClearLabelThenThePanelAndStopsTimeWithComingSoonAfterMissionIndexFour()
    {
        Game.Mission(0);
        // Half a second after the winning shot, the clear label replaces the HUD, the game pauses
        // and currentMission advances to 1. By 1.7 s the clear panel shows and the time scale is
        // 0.
        Game.Run("click OnShotButtonPressed", "wait 0.5");
        Assert.True(Game.Shown("LevelClearLabel") && !Game.Shown("HUD") && MainGameInfo.pauseFlag);
        Assert.Equal(1, MainGameInfo.currentMission);
        Game.Run("wait 1.2");
        Assert.True(Game.Shown("ClearPanel"));
        Assert.Equal(0, Time.timeScale);

        Game.Mission(4);
        // Killing every active crocodile on mission index 4 shows ComingSoon instead of the clear
        // panel and leaves currentMission at 4.
        foreach (var crocodile in Engine.Active<CrocodileBehaviour>())
            crocodile.OnDamageHead(0);
        Game.Run("wait 2");
        Assert.True(Game.Shown("ComingSoonPanel") && !Game.Shown("ClearPanel"));
        Assert.Equal(4, MainGameInfo.currentMission);
    }

    /// <summary>
    /// All fail labels, so each case can check that exactly its own label is shown.
    /// </summary>
    static readonly string[] failLabels = { "TimeUpLabel", "LevelFailLabel", "TakeHeadShotLabel", "MissedObjectiveLabel" };

    [Fact]
    public void EachFailureShowsItsLabelKillsThePlayerAndShowsThePanelFourSecondsLater()
    {
        var causes = new (Action cause, string label)[]
        {
            (() => MainGameInfo.gameTime = 0, "TimeUpLabel"),
            (() => MainGameInfo.health = 0, "LevelFailLabel"),
            (() => MainGameInfo.thirsty = 0, "LevelFailLabel"),
            (() => MainGameInfo.enemyReachedTarget = true, "TakeHeadShotLabel"),
            (() => MainGameInfo.missedObjective = true, "MissedObjectiveLabel"),
        };
        // Each cause is applied 0.5 s into a fresh mission. Within 0.04 s only its label shows and
        // the player dies. The fail panel is still absent at 3.94 s and shown at 4.14 s, with time
        // stopped.
        foreach (var (cause, label) in causes)
        {
            Game.Mission(1);
            Game.Run("wait 0.5");
            cause();
            Game.Run("wait 0.04");
            Assert.Equal(new[] { label }, failLabels.Where(Game.Shown));
            Assert.True(MainGameInfo.levelFailFlag && !Game.Shown("HUD"));
            Assert.Equal("DeathFlag", Game.Trigger("Player"));
            Game.Run("wait 3.9");
            Assert.False(Game.Shown("FailPanel"));
            Game.Run("wait 0.2");
            Assert.True(Game.Shown("FailPanel"));
            Assert.Equal(0, Time.timeScale);
        }
    }

    [Fact]
    public void PauseAndResumeByButtonOrEscapeWhichIsIgnoredOnceTheLevelEnds()
    {
        Game.Mission(1);
        // Escape pauses: the time scale is 0 and thirst holds still for a second. Escape again
        // resumes at once, and the pause panel is gone by 0.5 s.
        Game.Run("key Escape");
        Assert.True(MainGameInfo.pauseFlag && Game.Shown("PausePanel") && !Game.Shown("HUD"));
        float thirst = MainGameInfo.thirsty;
        Game.Run("wait 1");
        Assert.Equal((0f, thirst), (Time.timeScale, MainGameInfo.thirsty));
        Game.Run("key Escape");
        Assert.True(!MainGameInfo.pauseFlag && Game.Shown("HUD") && Time.timeScale == 1);
        Game.Run("wait 0.5");
        Assert.False(Game.Shown("PausePanel"));
        Game.Run("click OnPauseButtonPressed", "click OnResumeButtonPressed", "wait 1");
        Assert.True(!MainGameInfo.pauseFlag && !Game.Shown("PausePanel") && Time.timeScale == 1);

        // Once thirst has failed the level, Escape leaves the pause panel hidden.
        MainGameInfo.thirsty = 0;
        Game.Run("wait 0.5", "key Escape");
        Assert.True(MainGameInfo.pauseFlag && MainGameInfo.levelFailFlag && !Game.Shown("PausePanel"));
    }

    [Fact]
    public void EndButtonsReplayGoNextOrToTheMenuAndOnlyEverRaiseMaxLevels()
    {
        Game.Mission(0);
        // Winning index 0 saves MaxLevels 1, and Replay reloads the same index through the loading
        // scene.
        Game.Run("click OnShotButtonPressed", "wait 1.7", "click OnReplayButtonPressed", "wait 0.5");
        Assert.Equal((0, 1), (MainGameInfo.currentMission, PlayerPrefs.GetInt("MaxLevels")));
        Assert.Contains("scene 3: loading", Engine.log);

        // Next after a second win loads mission index 1 into scene 4 within 0.52 s; MaxLevels
        // stays 1.
        Game.Run("wait 0.02", "click OnSkip", "click OnShotButtonPressed", "wait 1.7", "click OnNextButtonPressed", "wait 0.52");
        Assert.Equal((1, 1, 4), (MainGameInfo.currentMission, PlayerPrefs.GetInt("MaxLevels"), Application.loadedLevel));

        // With MaxLevels set to 3 by hand, a failed index 1 replays index 1 and keeps 3. Main menu
        // likewise keeps it and returns to scene 1 after 0.5 s.
        PlayerPrefs.SetInt("MaxLevels", 3);
        MainGameInfo.thirsty = 0;
        Game.Run("wait 5", "click OnReplayButtonPressed", "wait 0.52");
        Assert.Equal((1, 3, 4), (MainGameInfo.currentMission, PlayerPrefs.GetInt("MaxLevels"), Application.loadedLevel));
        Game.Run("click OnMainMenuButtonPressed", "wait 0.5");
        Assert.Equal((1, 3), (Application.loadedLevel, PlayerPrefs.GetInt("MaxLevels")));
    }

    [Fact]
    public void TutorialShowsStepThreeTenSecondsAfterSittingThenTheRabbitAndStepFourTenSecondsAfterSprinting()
    {
        MainGameInfo.currentState = 2;
        Game.Mission(0);
        // Step3 appears 10.0 s after the first sit, even though that sit was released and pressed
        // again at 9.9 s; the running sprite's scale tween starts with it.
        Game.Run("click OnSitPressed", "wait 9.9");
        Assert.False(Game.Shown("Step3"));
        Game.Run("click OnSitReleased", "click OnSitPressed", "wait 0.1");
        Assert.True(Game.Shown("Step3") && Game.Find("RunningSprite").GetComponent<TweenScale>().enabled);
        // Ten seconds of sprinting likewise bring the rabbit and Step4, which are absent at 9.9 s.
        Game.Run("click OnSitReleased", "stick 0 1", "click OnSprintPressed", "wait 9.9");
        Assert.False(Game.Shown("Rabbit") || Game.Shown("Step4"));
        Game.Run("wait 0.1");
        Assert.True(Game.Shown("Rabbit") && Game.Shown("Step4"));
    }
}
