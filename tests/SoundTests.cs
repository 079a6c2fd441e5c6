/*
 * Drives the built scene with text commands, then reads back what the audio sources and the music
 * mixer recorded. It checks the volume each effect played at, which sources played, the mixer
 * snapshot and the music level in decibels. StartRun and Source are the shared helpers, and each
 * test starts from a fresh scene.
 */
using UnityEngine;
using Xunit;

// Sound: effects play on their sources at the player's effects volume; the music follows the
// volumes and switches snapshots with a run.
public class SoundTests
{
    // A fresh install with the tutorial turned off (and any options commands given), then a run
    // started with PLAY.
    internal static void StartRun(int seed, params string[] options)
    {
        TestScene.Start();
        // The seed is set before anything else, and the 8-second wait lets the title come up
        // before the options menu is opened.
        TestScene.Run("seed " + seed, "wait 8", "click OptionsButton", "wait 0.1", "click TutorialEnableButton");
        // The options commands run while the options menu is still open, so the sliders they name
        // can be reached.
        TestScene.Run(options);
        TestScene.Run("click OptionsMenuCloseButton", "wait 0.5", "click PlayButton");
    }

    internal static AudioSource Source(string name)
    {
        return Commands.Named(name).GetComponent<AudioSource>();
    }

    [Fact]
    public void ARunPlaysTheCoinAtTheEffectsVolumeOnTheTrackAndEndsOnTheTitleMusic()
    {
        StartRun(1, "slide SFXVolumeSlider 0.5");
        TestScene.Run("wait 3");

        AudioSource coin = Source("sfxPickupCoin");
        Assert.Equal(coin.clip, coin.lastClipPlayed);
        // The slider was set to 0.5, so the coin one-shot played at exactly that volume.
        Assert.Equal(0.5f, coin.lastVolumePlayed);
        Assert.Equal("TrackCircuit", Scene.musicMixer.lastSnapshot.name);
        Assert.True(Source("Circuit").isPlaying);

        TestScene.Run("wait 14");

        Assert.True(Commands.Named("GameOverUI").activeInHierarchy);
        // The explosion plays at 0.25, which is half of the 0.5 effects volume set by the slider.
        Assert.Equal(0.25f, Source("sfxExplosion").lastVolumePlayed);
        // A stop count above zero shows the low-fuel warning was stopped at least once by game
        // over.
        Assert.True(Source("sfxUILowFuel").stopCount > 0);
        TestScene.Run("wait 5");
        Assert.Equal("TitleLoop", Scene.musicMixer.lastSnapshot.name);
    }

    [Fact]
    public void CowMoosRotateOverFourSourcesWithClipsFromTheList()
    {
        TestScene.Start(null, 0.1f);
        SFXController sfx = SFXController.sfxManager.GetComponent<SFXController>();

        for (int i = 0; i < 5; i++)
        {
            sfx.PlayCowMoo();
        }

        // Five calls over four sources go to sources 0, 1, 2, 3 and then 0 again, so source 0
        // holds two one-shots.
        int[] expected = { 2, 1, 1, 1 };
        for (int i = 0; i < 4; i++)
        {
            AudioSource moo = Source("sfxCowMoo_" + i);
            Assert.Equal(expected[i], moo.oneShotCount);
            // Each source's last clip has to be one of the entries in sfxListCowMoo.
            Assert.Contains(moo.lastClipPlayed, sfx.sfxListCowMoo);
        }
    }

    [Fact]
    public void MusicLevelFollowsMasterTimesMusicAndDropsToMinus80NearZero()
    {
        TestScene.Start(null, 8f);
        Scene.musicMixer.GetFloat("volMusicMaster", out float level);
        // Master 1 times music 0.7 gives 0.7, which maps linearly to 0.7 × 40 − 40 = −12 dB,
        // checked to three decimal places.
        Assert.Equal(1f * 0.7f * 40f - 40f, level, 3);

        TestScene.Run("click OptionsButton", "wait 0.1", "slide MusicVolumeSlider 0.005", "wait 0.1", "click OptionsMenuCloseButton");
        // The restart shows that the saved slider value is applied when the scene loads.
        TestScene.Restart(0.1f);

        Scene.musicMixer.GetFloat("volMusicMaster", out level);
        // The linear mapping would give 0.005 × 40 − 40 = −39.8 here, but near zero the level
        // drops to −80 instead.
        Assert.Equal(-80f, level);
    }
}
