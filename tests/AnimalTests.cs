/*
 * Drives the game scene through the Game helper to check how the crocodiles, deer and military
 * vehicle react to time passing, shots, a right click and pausing. Each scenario loads a mission
 * with Game.Mission, which resets shared state, starts the loading scene and skips the briefing.
 * It then advances time with Run commands and reads positions, the last Animator trigger and
 * MainGameInfo flags. Several tests call Mission again partway through, so the second scenario
 * starts fresh rather than from what the first left behind.
 */
using System.Linq;
using GlobalInfo;
using UnityEngine;
using Xunit;

/// <summary>Scene 4's crocodiles, deer and military vehicle, on their paths, tweens and agent.</summary>
public class AnimalTests
{
    /// <summary>
    /// Game.Find prefers an active object, so an active crocodile of that name is returned ahead of
    /// an inactive one.
    /// </summary>
    static CrocodileBehaviour Crocodile(string type) => Game.Find("Crocodile " + type).GetComponent<CrocodileBehaviour>();

    [Fact]
    public void SleepyCrocodileFleesOnAShotAndFailsTheMissionFourSecondsLaterUnlessDead()
    {
        Game.Mission(2);
        var sleepy = Crocodile("Sleepy");
        Game.Run("click OnShotButtonPressed", "wait 1");
        Assert.Equal("IsFired", Game.Trigger("Crocodile Sleepy"));
        Assert.Equal(17, sleepy.transform.position.z, 3);
        // Added to the earlier wait of 1 second, this puts time 4.1 seconds past the shot, just
        // beyond the four-second deadline in the test name, so the fail label must be up by now.
        Game.Run("wait 3.1");
        Assert.True(Game.Shown("TakeHeadShotLabel"));

        // The crocodile is fetched again after this Mission call reloads the scene; a head hit a
        // second after the shot must keep the level from failing four seconds later.
        Game.Mission(2);
        Game.Run("click OnShotButtonPressed", "wait 1");
        // Zero damage is enough, because a head hit kills regardless of amount; the death-count
        // test below relies on the same thing.
        Crocodile("Sleepy").OnDamageHead(0);
        Game.Run("wait 4");
        Assert.False(MainGameInfo.levelFailFlag);
    }

    [Fact]
    public void HiddenCrocodileDivesAfterAShotAndPatrolFollowsItsPathUntilItDies()
    {
        Game.Mission(2);
        var hidden = Crocodile("Hidden").transform;
        var patrol = Crocodile("Patrol");
        Game.Run("wait 1");
        // Before any shot, the hidden crocodile stays at height 0 and the patrol has moved to z
        // 25.1 along its path within the first second.
        Assert.Equal(0f, hidden.position.y);
        Assert.Equal(25.1f, patrol.transform.position.z, 3);
        Game.Run("click OnShotButtonPressed", "wait 1");
        Assert.True(hidden.position.y < 0);
        // The patrol's position is recorded right after a head kill and must be unchanged a second
        // later, so its path movement stops on death.
        patrol.OnDamageHead(0);
        Vector3 at = patrol.transform.position;
        Game.Run("wait 1");
        Assert.Equal(at, patrol.transform.position);
    }

    [Fact]
    public void DeerHunterChasesItsDeerAndBitesWithinThreeUnitsUnlessARockHidesIt()
    {
        Game.Mission(3);
        var hunter = Crocodile("DeerHunter");
        var deer = Game.Find("Deer laydown").transform;
        // Six seconds in, the hunter has closed to between 3 and 10 units but not yet bitten. Two
        // seconds more bring the bite trigger, which counts as a missed objective and shows its
        // label.
        Game.Run("wait 6");
        Assert.InRange(Vector3.Distance(hunter.transform.position, deer.position), 3, 10);
        Assert.False(MainGameInfo.missedObjective);
        Game.Run("wait 2");
        Assert.Equal("BiteFlag", Game.Trigger("Crocodile DeerHunter"));
        Assert.True(Game.Shown("MissedObjectiveLabel"));

        Game.Mission(3);
        hunter = Crocodile("DeerHunter");
        // A right click at the start turns the hunter into the Hidden type and holds it still for
        // the full eight seconds that otherwise end in a bite; the tuple checks both at once.
        Game.Run("rightclick");
        Vector3 at = hunter.transform.position;
        Game.Run("wait 8");
        Assert.Equal((CrocodileBehaviour.CrocodileType.Hidden, at), (hunter.currentType, hunter.transform.position));
        Assert.False(MainGameInfo.missedObjective);
    }

    [Fact]
    public void BodyHitsKillOnlyBelowZeroAndNotOnMissionIndexOneHeadHitsKillAtOnceEachDeathCountsOnce()
    {
        Game.Mission(1);
        // On mission index 1, body damage is ignored entirely: 60 leaves health at its full 100.
        Crocodile("Crawling").OnDamageBody(60);
        Assert.Equal(100, Crocodile("Crawling").health);

        Game.Mission(2);
        var crocodile = Crocodile("Crawling");
        // Body damage subtracts from health. 100 brings it to exactly 0, which is not yet a death,
        // so the kill count stays 0. The next 60 takes it to -40, below zero, which fires the
        // death trigger and counts one kill.
        crocodile.OnDamageBody(100);
        Assert.Equal((0f, 0), (crocodile.health, MainGameInfo.killedNumber));
        crocodile.OnDamageBody(60);
        Assert.Equal(("DeathFlag", 1), (Game.Trigger("Crocodile Crawling"), MainGameInfo.killedNumber));
        // Further body and head hits on the dead crocodile add no kills.
        crocodile.OnDamageBody(60);
        crocodile.OnDamageHead(0);
        Assert.Equal(1, MainGameInfo.killedNumber);
        // The dead body stays in Engine.objects at 4.9 seconds and is gone by 5.0.
        Game.Run("wait 4.9");
        Assert.Contains(crocodile.gameObject, Engine.objects);
        Game.Run("wait 0.1");
        Assert.DoesNotContain(crocodile.gameObject, Engine.objects);

        // The hidden crocodile's first head hit counts the second kill; the repeated hit does not
        // count again.
        Crocodile("Hidden").OnDamageHead(0);
        Crocodile("Hidden").OnDamageHead(0);
        Assert.Equal(2, MainGameInfo.killedNumber);
    }

    [Fact]
    public void DeerPatrolGrazeLieDownAndRunFromTheRockOrTheShotAndAHitDeerIsAMissedObjective()
    {
        Game.Mission(2);
        var patrol = Game.Find("Deer patrol").transform;
        // After two seconds the patrol deer is grazing, somewhere between z 34 and 36.
        Game.Run("wait 2");
        Assert.Equal("EatingFlag", Game.Trigger("Deer patrol"));
        Assert.InRange(patrol.position.z, 34, 36);
        // A right click sets the eating deer running within 0.1 s. By 3.1 s later it sits exactly
        // at (-50, 0, 40) with the hit-rock trigger fired.
        Game.Run("rightclick", "wait 0.1");
        Assert.Equal("RunFlag", Game.Trigger("Deer eatingmaniac"));
        Game.Run("wait 3.1");
        Assert.Equal("HitRockFlag", Game.Trigger("Deer eatingmaniac"));
        Assert.Equal(new Vector3(-50, 0, 40), Game.Find("Deer eatingmaniac").transform.position);
        // Twelve more seconds bring the lying-down trigger on the laydown deer, and the patrol
        // deer has moved below z 34.
        Game.Run("wait 12");
        Assert.Equal("LaydownFlag", Game.Trigger("Deer laydown"));
        Assert.True(patrol.position.z < 34);

        Game.Mission(2);
        var runner = Game.Find("Deer runner").transform;
        // The shot also makes the runner deer run past z 40 within a second.
        Game.Run("click OnShotButtonPressed", "wait 1");
        Assert.Equal("RunFlag", Game.Trigger("Deer runner"));
        Assert.True(runner.position.z > 40);
        // Hitting a deer, even in the body, shows the missed-objective label within 0.02 s.
        runner.GetComponent<DeerBehaviour>().OnDamageBody(60);
        Game.Run("wait 0.02");
        Assert.True(Game.Shown("MissedObjectiveLabel"));
    }

    [Fact]
    public void VehicleDrivesItsWaypointsThenItsTargetFourSecondsLaterAndStopsSilentWhilePaused()
    {
        Game.Mission(2);
        var vehicle = Game.Find("MilitaryVehicle").transform;
        // Two seconds in, the vehicle is partway along its waypoints, with z between 21 and 59. At
        // six seconds it sits exactly on (40, 0, 60), and a second later it has moved on in +x.
        Game.Run("wait 2");
        Assert.InRange(vehicle.position.z, 21, 59);
        Game.Run("wait 4");
        Assert.Equal(new Vector3(40, 0, 60), vehicle.position);
        Game.Run("wait 1");
        Assert.True(vehicle.position.x > 40);
        // Escape pauses the vehicle: the position recorded now must be unchanged 0.4 s later and
        // its sound disabled. A second Escape restores both movement and sound.
        Game.Run("key Escape");
        Vector3 at = vehicle.position;
        Game.Run("wait 0.4");
        Assert.Equal(at, vehicle.position);
        Assert.False(vehicle.GetComponent<AudioSource>().enabled);
        Game.Run("wait 1", "key Escape", "wait 0.1");
        Assert.True(vehicle.GetComponent<AudioSource>().enabled && vehicle.position.x > at.x);

        // Setting levelCompleteFlag at three seconds keeps the vehicle parked at (40, 0, 60) five
        // seconds later instead of driving on.
        Game.Mission(2);
        Game.Run("wait 3");
        MainGameInfo.levelCompleteFlag = true;
        Game.Run("wait 5");
        Assert.Equal(new Vector3(40, 0, 60), Game.Find("MilitaryVehicle").transform.position);

        // A vehicle built at run time with only a NavMeshAgent, the behaviour and no wheels,
        // without an AudioSource added, must get through a pause and resume and still drive past z
        // 20.
        Game.Mission(2);
        var silent = new GameObject("SilentVehicle");
        silent.AddComponent<NavMeshAgent>();
        var behaviour = silent.AddComponent<MilitaryVehicleBehaviour>();
        behaviour.waypoints = Game.Find("MilitaryVehicle").GetComponent<MilitaryVehicleBehaviour>().waypoints;
        behaviour.wheels = new Transform[0];
        Game.Run("wait 1", "key Escape", "wait 0.1", "key Escape", "wait 1");
        Assert.True(silent.transform.position.z > 20);
    }
}
