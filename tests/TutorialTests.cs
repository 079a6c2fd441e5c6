/*
 * Plays a fresh install into the tutorial and checks, by elapsed time, which lesson text shows and
 * the player's orbit ring radius. It then checks how ending the tutorial behaves. Pressing the end
 * button partway runs a 3-2-1 countdown and stores TutorialSkip as 1, while closing after the
 * whole tutorial leaves it at 0.
 */
using UnityEngine;
using Xunit;

// The tutorial.
public class TutorialTests
{
    // A fresh install (TutorialSkip 0) that presses Play.
    private static void PlayFreshInstall()
    {
        TestScene.Start(null, 0f);
        // After 8 seconds for the title, the daily quest dialog is closed before Play is pressed.
        TestScene.Run("seed 1", "wait 8", "click DailyQuestCloseButton", "click PlayButton");
        Assert.True(Commands.Named("TutorialUI").activeInHierarchy);
    }

    [Fact]
    public void PlayOpensTheOrbitLessonThenTheSpaceLessonAndSkipCountsDownAndSavesTheSkip()
    {
        PlayFreshInstall();
        TestScene.Run("wait 3");
        Assert.Equal("Tap inside the orbit rings to move in a ring.", TestScene.TextOf("TutorialText"));
        // At 3 s the player is at radius 2.03; the tap-in lesson moves it to 1.43, and the tap-out
        // lesson moves it back.
        Assert.Equal(2.03f, PlayerController.orbitRingRadius);
        TestScene.Run("wait 4");
        Assert.Equal(1.43f, PlayerController.orbitRingRadius);
        TestScene.Run("wait 2");
        Assert.Equal("Tap outside the orbit rings to move out a ring.", TestScene.TextOf("TutorialText"));
        TestScene.Run("wait 3");
        Assert.Equal(2.03f, PlayerController.orbitRingRadius);
        TestScene.Run("wait 8");
        // By 20 s the player has left orbit for the space lesson.
        Assert.False(PlayerController.inOrbit);
        Assert.Equal("While out of orbit, drag to the right or left to turn.", TestScene.TextOf("TutorialText"));

        TestScene.Run("click TutorialEndButton", "wait 0.5");
        // The countdown shows 3 half a second after the click and ticks down once per second.
        Assert.Equal("3", TestScene.TextOf("TutorialCountdownText"));
        TestScene.Run("wait 1");
        Assert.Equal("2", TestScene.TextOf("TutorialCountdownText"));
        TestScene.Run("wait 1");
        Assert.Equal("1", TestScene.TextOf("TutorialCountdownText"));
        TestScene.Run("wait 1");
        Assert.False(Commands.Named("TutorialUI").activeSelf);
        Assert.Equal(1, PlayerPrefs.GetInt("TutorialSkip"));
    }

    [Fact]
    public void ClosingAfterTheWholeTutorialDoesNotSaveTheSkip()
    {
        PlayFreshInstall();
        TestScene.Run("wait 30");
        // After 30 s the end button's label has changed to CLOSE TUTORIAL.
        Assert.Equal("CLOSE TUTORIAL", TestScene.TextOf("TutorialEndButton_Label"));
        TestScene.Run("click TutorialEndButton", "wait 3.5");
        Assert.False(Commands.Named("TutorialUI").activeSelf);
        Assert.Equal(0, PlayerPrefs.GetInt("TutorialSkip"));
    }
}
