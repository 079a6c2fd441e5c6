using System.Reflection;
using UnityEngine;
using Xunit;

// Jobs 2 (a run), 3 (fuel), 4 (pickups), 5 (weapon), 6 (hazards), 9 (game over and continue),
// 10 (pause), and the rules they rest on.
public class RunTests
{
    private static GameController Game
    {
        get { return GameController.GC_Instance; }
    }

    private static PlayerController Player
    {
        get { return Scene.rocketMaster.GetComponent<PlayerController>(); }
    }

    // A fresh install: the tutorial is switched off in the settings, then Play.
    private static void Play(int seed = 1)
    {
        TestScene.Start(null, 0f);
        TestScene.Run("seed " + seed, "wait 8", "click OptionsButton", "wait 0.1", "click TutorialEnableButton", "click OptionsMenuCloseButton", "wait 0.5", "click PlayButton");
    }

    // Runs the loop until the condition holds (at most the given seconds); false if it never did.
    private static bool Until(System.Func<bool> condition, float seconds)
    {
        for (float t = 0f; t < seconds; t += EngineHost.FrameTime)
        {
            if (condition())
            {
                return true;
            }
            EngineHost.RunFrame();
        }
        return condition();
    }

    private static T Field<T>(object target, string name)
    {
        return (T)target.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).GetValue(target);
    }

    private static void SetField(object target, string name, object value)
    {
        target.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).SetValue(target, value);
    }

    private static int Count<T>() where T : Component
    {
        int n = 0;
        foreach (GameObject go in EngineHost.SceneObjects())
        {
            n += go.GetComponents<T>().Length;
        }
        return n;
    }

    private static Vector3 ScreenOf(Vector3 world)
    {
        return Camera.main.WorldToScreenPoint(world);
    }

    private static string Tap(string control, Vector3 screen)
    {
        string at = " " + ((int)screen.x) + " " + ((int)screen.y);
        return TestScene.Run("down " + control + at, "up " + control + at);
    }

    [Fact]
    public void RocketOrbitsHopsRingsAndEjectsToTheNextPlanet()
    {
        Play();
        Assert.True(Until(() => PlayerController.inOrbit, 5f));
        Assert.Equal("1", TestScene.TextOf("CountText"));
        Assert.Equal(2.03f, PlayerController.orbitRingRadius);

        Tap("OrbitControlUI", ScreenOf(PlayerController.center.position));
        Assert.Equal(1.73f, PlayerController.orbitRingRadius);
        Tap("OrbitControlUI", new Vector3(5f, 5f, 0f));
        Assert.Equal(2.03f, PlayerController.orbitRingRadius);

        int planets = Game.planetCount;
        float cameraY = Camera.main.transform.position.y;
        TestScene.Run("click EjectButton");
        Assert.True(Until(() => !PlayerController.inOrbit, 5f));
        Assert.True(Until(() => TestScene.TextOf("CountText") == "2", 6f));
        Assert.True(Game.planetCount > planets);
        TestScene.Run("wait 1");
        Assert.True(Camera.main.transform.position.y > cameraY + 2f);
    }

    [Fact]
    public void DragOnTheTurnControlTurnsAndATapFiresOnceEveryHalfSecond()
    {
        Play();
        Until(() => PlayerController.inOrbit, 5f);
        TestScene.Run("click EjectButton");
        Until(() => !PlayerController.inOrbit, 5f);

        float heading = Scene.rocketMaster.transform.eulerAngles.x;
        TestScene.Run("down TurnControlUI 500 800", "drag TurnControlUI 700 800", "wait 0.5", "up TurnControlUI 700 800");
        Assert.NotEqual(heading, Scene.rocketMaster.transform.eulerAngles.x, 0);

        Tap("TurnControlUI", new Vector3(500f, 800f, 0f));
        Tap("TurnControlUI", new Vector3(500f, 800f, 0f));
        Assert.Equal(1, Count<BoltController>());
        TestScene.Run("wait 0.1");
        Assert.True(Commands.Named("WeaponButton_Fill0").GetComponent<UnityEngine.UI.Image>().fillAmount < 0.5f);
        TestScene.Run("wait 0.5");
        Tap("TurnControlUI", new Vector3(500f, 800f, 0f));
        Assert.Equal(2, Count<BoltController>());
    }
}
