/*
 * Exercises the two bosses, the Crabship and the UFO, first in whole runs driven only through UI
 * commands, then by spawning the boss prefabs directly and calling their hit methods. Play starts
 * a seeded run. FlyToBoss ejects until a boss is out and the rocket is in free flight. ShootDown
 * then steers and fires with the turn control and hands each sampled boss to a watch callback,
 * which records what the test later asserts. The direct tests set
 * GameController.bossScaledProjectile_0 or _1 before spawning, and the hit counts and health steps
 * they assert depend on those values.
 */
using UnityEngine;
using Xunit;

// Bosses: a Crabship and a UFO shot down from the host's scene with taps on the turn
// control, then the rules the fights rest on.
public class BossTests
{
    // Starts a run with the tutorial off.
    public static void Play(int seed)
    {
        TestScene.Start();
        // The seed makes the run repeatable, and each Fact relies on it for its boss: seed 9 gives
        // the Crabship, seed 4 the UFO.
        TestScene.Run("seed " + seed, "wait 8", "click OptionsButton", "wait 0.1", "click TutorialEnableButton", "click OptionsMenuCloseButton", "wait 0.5", "click PlayButton", "wait 3");
    }

    public static GameObject Boss()
    {
        return GameObject.Find("Ship_Boss(Clone)") ?? GameObject.Find("Ship_Boss_UFO_Parent(Clone)");
    }

    private static void FlyToBoss()
    {
        // At most 12 ejections, 4 s apart; it keeps ejecting while no boss exists or the rocket
        // still sits in an orbit, since shooting needs free flight under the boss.
        for (int i = 0; i < 12 && (Boss() == null || PlayerController.inOrbit); i++)
        {
            TestScene.Run("click EjectButton", "wait 4");
        }
        Assert.NotNull(Boss());
        Assert.False(PlayerController.inOrbit);
    }

    // Where to fly for a shot straight up: beside the Crabship's body under its left blades, then
    // its right ones, then beside the body's centre; under the UFO's centre.
    private static float Aim(GameObject boss)
    {
        float x = boss.transform.position.x;
        if (boss.name != "Ship_Boss(Clone)")
        {
            return x;
        }
        for (int k = 1; k <= 6; k++)
        {
            if (boss.transform.GetChild(k).childCount > 0)
            {
                // Slots 1 to 6 are the arm children, and the first one that still holds a blade
                // decides: odd slots aim 0.65 left of centre, even slots 0.65 right, so slot 2
                // with the boss at x = 3 gives 3.65.
                return x + (k % 2 == 1 ? -0.65f : 0.65f);
            }
        }
        return x + 0.45f;
    }

    private static float Heading()
    {
        Vector3 up = Scene.rocketMaster.transform.up;
        // The rocket nose's angle from straight up, in degrees: up (0,1) gives 0, (1,0) gives 90
        // and (-1,0) gives -90.
        return Mathf.Atan2(up.x, up.y) * Mathf.Rad2Deg;
    }

    // Holds the turn control, drags to steer under Aim and taps to fire every 0.5 s while heading
    // near straight up, until the boss is gone; calls watch each 0.1 s.
    private static void ShootDown(System.Action<GameObject> watch)
    {
        TestScene.Run("down TurnControlUI 576 400");
        int turn = 0;
        float lastShot = -1f;
        // Bounded at 60 s of game time in 0.1 s steps; it also stops as soon as the boss is
        // destroyed or the run has ended.
        for (float t = 0f; t < 60f && Boss() != null && GameController.gameStarted; t += 0.1f)
        {
            GameObject boss = Boss();
            watch(boss);
            float heading = Heading();
            // The heading to steer toward is 30 degrees per unit of sideways offset, clamped to
            // ±25: an aim point 0.5 to the right gives 15, one 2 to the right gives 25.
            float wantedHeading = Mathf.Clamp((Aim(boss) - Scene.rocketMaster.transform.position.x) * 30f, -25f, 25f);
            // Fire only while the heading is within 26 degrees of straight up, just past the ±25
            // range that steering aims for, and no more often than every 0.5 s.
            if (Mathf.Abs(heading) < 26f && t - lastShot >= 0.5f)
            {
                // Re-centring, releasing and pressing again makes the tap that fires; it leaves
                // the control centred, so turn goes back to 0.
                TestScene.Run("drag TurnControlUI 576 400", "up TurnControlUI 576 400", "down TurnControlUI 576 400");
                turn = 0;
                lastShot = t;
            }
            // A ±4 degree dead band stops constant re-dragging: with wantedHeading 15, headings
            // from 11 to 19 hold the control still, below 11 turn is 1 and above 19 it is -1.
            int wantedTurn = heading < wantedHeading - 4f ? 1 : heading > wantedHeading + 4f ? -1 : 0;
            if (wantedTurn != turn)
            {
                // Turn 1 drags 100 px right of the 576 centre, to 676, and turn -1 drags to 476.
                TestScene.Run("drag TurnControlUI " + (576 + 100 * wantedTurn) + " 400");
                turn = wantedTurn;
            }
            TestScene.Run("wait 0.1");
        }
        TestScene.Run("drag TurnControlUI 576 400", "up TurnControlUI 576 400");
    }

    private static void AssertKilledAndSpawningResumed(int planetsBefore)
    {
        Assert.Null(Boss());
        Assert.True(GameController.gameStarted);
        // The one kill in this run counts exactly 1 toward achievement16.
        Assert.Equal(1, CloudOnce.CloudVariables.achievement16Progress);
        Assert.Equal(planetsBefore + 1, GameController.GC_Instance.planetCount);
        // Spawning has resumed when there is one planet more than before the fight and the newest
        // is an ordinary planet again.
        Assert.Equal("Planet(Clone)", GameController.GC_Instance.planetList[GameController.GC_Instance.planetList.Count - 1].name);
        Assert.DoesNotContain(EngineHost.LogLines, l => l.StartsWith("Exception"));
    }

    [Fact]
    public void CrabshipLosesItsArmsThenItsShieldAndBodyAndSpawningResumes()
    {
        Play(9);
        FlyToBoss();
        Assert.Equal("Ship_Boss(Clone)", Boss().name);
        Assert.Equal(5, GameController.bossScaledProjectile_0);
        int planets = GameController.GC_Instance.planetCount;
        bool shieldOnWithArms = true;
        bool shieldOffWithout = false;
        bool projectiles = false;
        ShootDown(boss =>
        {
            bool arms = false;
            for (int k = 1; k <= 6; k++)
            {
                arms |= boss.transform.GetChild(k).childCount > 0;
            }
            bool on = boss.GetComponentInChildren<ForceField3Y3>().effectOn;
            // shieldOnWithArms stays true only if every sample with an arm left also had the field
            // on; shieldOffWithout turns true once a sample shows no arms and the field off.
            shieldOnWithArms &= !arms || on;
            shieldOffWithout |= !arms && !on;
            projectiles |= GameObject.FindWithTag("BossProjectile") != null;
        });
        Assert.True(shieldOnWithArms);
        Assert.True(shieldOffWithout);
        Assert.True(projectiles);
        AssertKilledAndSpawningResumed(planets);
    }

    [Fact]
    public void UfoFiresCowsAndLosesHealthToBoltsAndSpawningResumes()
    {
        Play(4);
        FlyToBoss();
        Assert.Equal("Ship_Boss_UFO_Parent(Clone)", Boss().name);
        int planets = GameController.GC_Instance.planetCount;
        float lowest = 1f;
        bool cows = false;
        ShootDown(boss =>
        {
            // Keeps the lowest slider value seen; it must drop below 0.1 before the UFO
            // disappears.
            lowest = Mathf.Min(lowest, boss.GetComponent<BossControllerUFO>().slider_UFOHealth.value);
            cows |= GameObject.FindWithTag("Cow") != null;
        });
        Assert.True(lowest < 0.1f);
        Assert.True(cows);
        AssertKilledAndSpawningResumed(planets);
    }

    private static T Spawn<T>(GameObject prefab, Vector3 rotation) where T : Component
    {
        // The boss is spawned 60 units above the origin; the 0.1 s wait lets it run its first
        // frames before the caller uses it.
        GameObject boss = Object.Instantiate(prefab, new Vector3(0f, 60f, 0f), Quaternion.Euler(rotation));
        TestScene.Run("wait 0.1");
        return boss.GetComponent<T>();
    }

    private static Transform Blade(BossController crab, int k)
    {
        // The blade sits two levels below arm slot k, and this gives null once the slot is empty,
        // so HitArms needs all six blades still present.
        return crab.transform.GetChild(k).childCount > 0 ? crab.transform.GetChild(k).GetChild(0).GetChild(0) : null;
    }

    private static void HitArms(BossController crab, int hits)
    {
        for (int k = 1; k <= 6; k++)
        {
            for (int i = 0; i < hits; i++)
            {
                crab.ArmHitByProjectile(Blade(crab, k).gameObject, Vector3.zero);
            }
        }
        TestScene.Run("wait 0.1");
    }

    private static void HitBody(BossController crab, int hits)
    {
        for (int i = 0; i < hits; i++)
        {
            crab.bossBodyHitByProjectile(Vector3.zero);
        }
        TestScene.Run("wait 0.1");
    }

    private static void Bolt(GameObject ufo)
    {
        // The player's shot prefab appears 2 units below the UFO, and the 0.4 s wait gives it time
        // to reach the UFO.
        Object.Instantiate(GameController.GC_Instance.shot, ufo.transform.position + Vector3.down * 2f, Quaternion.identity);
        TestScene.Run("wait 0.4");
    }

    private static float Health(BossControllerUFO ufo)
    {
        return ufo.slider_UFOHealth.value;
    }

    private static void WaitForField(GameObject ufo, bool on)
    {
        // Polls up to 200 times at 0.1 s, 20 s in all, for the spinning field to reach the wanted
        // state.
        for (int i = 0; i < 200 && ufo.GetComponent<ForceField3Y3>().effectOn != on; i++)
        {
            TestScene.Run("wait 0.1");
        }
        Assert.Equal(on, ufo.GetComponent<ForceField3Y3>().effectOn);
    }

    [Fact]
    public void CrabBodyDeflectsWhileArmsRemainAndSpinningUfoDeflectsBolts()
    {
        TestScene.Start(null, 8f);
        GameController.bossScaledProjectile_0 = 5;
        BossController crab = Spawn<BossController>(GameController.GC_Instance.enemyBoss_0, new Vector3(90f, 180f, 0f));
        // With bossScaledProjectile_0 at 5, the field deflects six body hits while arms remain,
        // two hits per arm strip all arms and drop the field, and then the body survives three
        // hits and dies on the fourth.
        HitBody(crab, 6);
        Assert.True(crab.GetComponentInChildren<ForceField3Y3>().effectOn);
        HitArms(crab, 2);
        Assert.False(crab.GetComponentInChildren<ForceField3Y3>().effectOn);
        HitBody(crab, 3);
        // Unity's overloaded == makes a destroyed component compare equal to null, which is how
        // these checks see that the boss is gone.
        Assert.True(crab != null);
        HitBody(crab, 1);
        Assert.True(crab == null);

        GameController.bossScaledProjectile_1 = 5;
        BossControllerUFO ufo = Spawn<BossControllerUFO>(GameController.GC_Instance.enemyBoss_1, Vector3.zero);
        WaitForField(ufo.gameObject, true);
        Bolt(ufo.gameObject);
        // A bolt that hits the raised field leaves the bar at its full 0.5; once the field is
        // down, the next bolt lowers it.
        Assert.Equal(0.5f, Health(ufo));
        WaitForField(ufo.gameObject, false);
        Bolt(ufo.gameObject);
        Assert.True(Health(ufo) < 0.5f);
    }

    [Fact]
    public void NextVersionIsNumberedAndTakesMoreHitsAndARestartRemovesIt()
    {
        TestScene.Start(null, 8f);
        GameController.bossScaledProjectile_0 = 10;
        BossController crab = Spawn<BossController>(GameController.GC_Instance.enemyBoss_0, new Vector3(90f, 180f, 0f));
        // At 10 the boss is labelled No.2 and each arm takes four hits: after three, blade 1 is
        // still there, and the fourth removes it.
        Assert.Equal("No.2", crab.versionText.text);
        HitArms(crab, 3);
        Assert.NotNull(Blade(crab, 1));
        HitArms(crab, 1);
        Assert.Null(Blade(crab, 1));

        GameController.bossScaledProjectile_1 = 10;
        BossControllerUFO ufo = Spawn<BossControllerUFO>(GameController.GC_Instance.enemyBoss_1, Vector3.zero);
        // One of 12 hit points (the bar's 0.15 s ease stops just short of 11/12 of 0.5).
        Bolt(ufo.gameObject);
        Assert.InRange(Health(ufo), 11f / 12f * 0.5f, 0.47f);

        // Resetting the game state removes both spawned bosses within the next 0.1 s.
        GameController.GC_Instance.ResetGameState();
        TestScene.Run("wait 0.1");
        Assert.True(crab == null);
        Assert.True(ufo == null);
    }
}
