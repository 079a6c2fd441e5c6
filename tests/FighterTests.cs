/*
 * Puts a run on seed 6 at a space station and checks the enemy fighter that orbits it: it matches
 * the player's ring, chases and fires once the player ejects, dies when moved into the planet, and
 * is cleared with its planet by the death box. FighterAtStation is the shared setup and asserts
 * its own preconditions, so a seed that stops giving a station fails there rather than inside a
 * test body.
 */
using UnityEngine;
using Xunit;

// Enemy fighters: the fighter a space station carries, through the host's scene.
public class FighterTests
{
    // Plays seed 6 to the planet before a space station (its fighter already in the station
    // planet's orbit) and returns the fighter.
    private static EnemyBehavior FighterAtStation()
    {
        BossTests.Play(6);
        TestScene.Run("click EjectButton", "wait 4", "click EjectButton", "wait 4");
        // The station is expected as the newest planet in the list, identified by the name of its
        // second child.
        GameObject station = GameController.GC_Instance.planetList[GameController.GC_Instance.planetList.Count - 1];
        Assert.Equal("SpaceStationMaster(Clone)", station.transform.GetChild(1).name);
        EnemyBehavior fighter = Commands.Named("EnemyFighter").GetComponent<EnemyBehavior>();
        Assert.True(fighter.inOrbit);
        Assert.Same(station.transform, fighter.center);
        return fighter;
    }

    private static float Ring(EnemyBehavior fighter)
    {
        return (fighter.transform.position - fighter.center.position).magnitude;
    }

    private static int Kills()
    {
        // Reads the private counter by reflection; the tests compare it before and after, so its
        // starting value does not matter.
        return (int)typeof(AchievementController).GetField("achievement13Progress", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(AchievementController.Instance);
    }

    [Fact]
    public void FighterOrbitsOnThePlayersRingThenChasesAndFiresWhenThePlayerLeaves()
    {
        EnemyBehavior fighter = FighterAtStation();
        Assert.Equal(2.03f, Ring(fighter), 2);

        // The tap at 576,1024 lands inside the rings and moves the player one ring in; 1.5 s gives
        // the fighter time to follow to the same radius.
        TestScene.Run("down OrbitControlUI 576 1024", "up OrbitControlUI 576 1024", "wait 1.5");
        Assert.Equal(1.73f, PlayerController.orbitRingRadius);
        Assert.Equal(1.73f, Ring(fighter), 2);
        TestScene.Run("down OrbitControlUI 20 20", "up OrbitControlUI 20 20", "wait 1.5");
        Assert.Equal(2.03f, Ring(fighter), 1);

        TestScene.Run("click EjectButton");
        // Polls in 0.1 s steps for up to 4 s, leaving as soon as the fighter drops out of orbit.
        for (int i = 0; i < 40 && fighter.inOrbit; i++)
        {
            TestScene.Run("wait 0.1");
        }
        Assert.False(fighter.inOrbit);
        Assert.False(PlayerController.inOrbit);
        float before = Vector3.Distance(fighter.transform.position, Scene.rocketMaster.transform.position);
        TestScene.Run("wait 0.5");
        // The gap to the player must shrink over half a second, showing pursuit.
        Assert.True(Vector3.Distance(fighter.transform.position, Scene.rocketMaster.transform.position) < before);
        Assert.Equal("FighterBolt(Clone)", GameObject.FindWithTag("EnemyBolt").name);
        Assert.DoesNotContain(EngineHost.LogLines, l => l.StartsWith("Exception"));
    }

    [Fact]
    public void FighterMovedInFromTheInnerRingCrashesAndCountsAsAKill()
    {
        EnemyBehavior fighter = FighterAtStation();
        int kills = Kills();
        // A black hole moves the fighter in one ring a second; the third move is into the planet.
        fighter.MoveInOrbit();
        fighter.MoveInOrbit();
        TestScene.Run("wait 0.3");
        Assert.True(fighter != null);
        fighter.MoveInOrbit();
        TestScene.Run("wait 0.3");
        // Unity's overloaded == reports a destroyed object as null, which is what this checks.
        Assert.True(fighter == null);
        Assert.Equal(kills + 1, Kills());
    }

    [Fact]
    public void FighterClearedWithItsPlanetByTheDeathBoxLeavesTheRestartWhole()
    {
        EnemyBehavior fighter = FighterAtStation();
        // Placing the death box on the station's centre clears the planet and its fighter within
        // half a second.
        Scene.deathBox.transform.position = fighter.center.position;
        TestScene.Run("wait 0.5");
        Assert.True(fighter == null);
        for (int i = 0; i < 3; i++)
        {
            // Three moves in crash the player, so the run ends and the restart runs with the
            // fighter already gone.
            Scene.rocketMaster.GetComponent<PlayerController>().MoveInOrbit();
        }
        TestScene.Run("wait 2", "click ButtonRestart");
        Assert.Contains("PlayButton", Commands.Buttons());
        Assert.DoesNotContain(EngineHost.LogLines, l => l.StartsWith("Exception"));
    }
}
