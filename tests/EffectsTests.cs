/*
 * Drives three scenes through the test host and checks visual effects by sampling transforms and
 * colours before and after timed waits. Each test starts its own scene with TestScene.Start or
 * SoundTests.StartRun, moves it on with "wait" commands and finds objects by name through
 * Commands.Named. The spin test reads a private field by reflection to see which axes a spinner
 * was given.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Video;
using Xunit;

// Effects: explosions push the wreck's debris, which fades and is removed; pickups and asteroids
// spin; the intro video fades in and out.
public class EffectsTests
{
    [Fact]
    public void AGameOverPlacesAWreckWhoseDebrisIsPushedOutAndThenRemoved()
    {
        SoundTests.StartRun(1);
        // By this time the run on seed 1 has reached game over, which places the broken-rocket
        // wreck.
        TestScene.Run("wait 17.75");

        GameObject wreck = Commands.Named("rocket_broken(Clone)");
        Assert.NotNull(wreck);
        Transform[] debris = wreck.GetComponentsInChildren<FadeOut>().Select(f => f.transform).ToArray();
        Assert.Equal(4, debris.Length);
        // Distances are measured from the wreck's own position, so each piece must move at least
        // 0.2 units further out in half a second.
        float[] before = debris.Select(d => Vector3.Distance(d.position, wreck.transform.position)).ToArray();
        TestScene.Run("wait 0.5");
        for (int i = 0; i < debris.Length; i++)
        {
            Assert.True(Vector3.Distance(debris[i].position, wreck.transform.position) > before[i] + 0.2f);
        }

        // Three more seconds cover the fade, after which the whole wreck object is gone, not just
        // its pieces.
        TestScene.Run("wait 3");
        Assert.Null(Commands.Named("rocket_broken(Clone)"));
    }

    // Each spins on random axes of -1, 0 or 1, so an all-zero draw stays still.
    [Fact]
    public void CrystalsAndAsteroidsSpinWhereTheyAre()
    {
        SoundTests.StartRun(16);
        TestScene.Run("wait 1");
        List<Transform> spinners = EngineHost.SceneObjects()
            .Where(go => go.GetComponent<rotateScript>() != null || go.GetComponent<AsteroidController>() != null)
            .Select(go => go.transform).ToList();
        // Rotations and positions are captured together so the second sample can tell spinning
        // from drifting: the position must be unchanged and the rotation must differ by more than
        // 5 degrees.
        Quaternion[] turned = spinners.Select(t => t.rotation).ToArray();
        Vector3[] placed = spinners.Select(t => t.position).ToArray();

        TestScene.Run("wait 0.5");

        var spinning = new HashSet<string>();
        for (int i = 0; i < spinners.Count; i++)
        {
            Assert.Equal(placed[i], spinners[i].position);
            if (Quaternion.Angle(turned[i], spinners[i].rotation) > 5f)
            {
                spinning.Add(spinners[i].tag);
            }
        }
        // Grouping by tag and sorting makes the check independent of how many of each exist: at
        // least one asteroid and one crystal spun, and no spinner with any other tag did.
        Assert.Equal(new[] { "Asteroid", "Crystal" }, spinning.OrderBy(t => t));
        Assert.Contains(spinners, s => BaseRotation(s).x == 1f || BaseRotation(s).y == 1f || BaseRotation(s).z == 1f);
    }

    private static Vector3 BaseRotation(Transform spinner)
    {
        // The cast to Component lets ?? pick whichever of the two components the object carries;
        // the spinner list above only holds objects that have one.
        Component c = (Component)spinner.GetComponent<rotateScript>() ?? spinner.GetComponent<AsteroidController>();
        return (Vector3)c.GetType().GetField("baseRotation", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(c);
    }

    [Fact]
    public void IntroVideoFadesInThenOutAndStops()
    {
        TestScene.Start(null, 0.5f);
        RawImage image = Commands.Named("IntroVideoImage").GetComponent<RawImage>();
        VideoPlayer video = Commands.Named("IntroVideo").GetComponent<VideoPlayer>();
        // Half a second in, the image is partway through its fade in and the video is playing.
        Assert.InRange(image.color.a, 0.1f, 0.9f);
        Assert.True(video.isPlaying);

        TestScene.Run("wait 1");
        // After 1.5 s the image is fully opaque, compared to three decimal places.
        Assert.Equal(1f, image.color.a, 3);
        TestScene.Run("wait 1");
        Assert.InRange(image.color.a, 0.1f, 0.9f);
        // During the fade out, the logo's alpha follows the image's exactly.
        Assert.Equal(image.color.a, Commands.Named("TitleLogo").GetComponent<Image>().color.a);

        TestScene.Run("wait 1");
        // By 3.5 s the image and the logo are deactivated and the player has stopped.
        Assert.False(image.gameObject.activeSelf);
        Assert.False(Commands.Named("TitleLogo").activeSelf);
        Assert.False(video.isPlaying);
    }
}
