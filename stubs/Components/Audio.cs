// Stand-in for Unity's audio source and clip (UnityEngine.AudioSource, AudioClip). It plays
// nothing: it keeps the settings the scripts write and records what they asked it to play, so
// the host and tests can read the last clip and volume played.

namespace UnityEngine
{
    public class AudioClip : Object
    {
        public AudioClip()
        {
        }

        // A blank placeholder clip of the given name.
        public AudioClip(string name)
        {
            this.name = name;
        }
    }

    public class AudioSource : Behaviour
    {
        private float sourceVolume = 1f;
        private bool playing;

        // The default clip Play() plays (and the scripts hand to PlayOneShot).
        public AudioClip clip;

        public bool loop;

        // What this source was last asked to play: the clip and volume of the last Play (its
        // `volume`) or PlayOneShot (the volumeScale passed, 1 when none was), counted together in
        // playCount; oneShotCount counts the PlayOneShot calls alone and stopCount the Stop calls.
        public AudioClip lastClipPlayed;
        public float lastVolumePlayed;
        public int playCount;
        public int oneShotCount;
        public int stopCount;

        // What the last AudioSource.PlayClipAtPoint was asked to play, where, and how many times
        // it was called in all.
        public static AudioClip lastClipAtPoint;
        public static float lastVolumeAtPoint;
        public static Vector3 lastPositionAtPoint;
        public static int clipAtPointCount;

        // Clamped to 0..1 as in Unity.
        public float volume
        {
            get { return sourceVolume; }
            set { sourceVolume = value < 0f ? 0f : (value > 1f ? 1f : value); }
        }

        // True from Play() until Stop(); clips have no length here, so nothing ends on its own.
        // PlayOneShot does not change it.
        public bool isPlaying
        {
            get { return playing; }
        }

        public void Play()
        {
            playing = true;
            lastClipPlayed = clip;
            lastVolumePlayed = sourceVolume;
            playCount++;
        }

        // Stops what Play() started; one-shots are not tracked, so they are unaffected.
        public void Stop()
        {
            playing = false;
            stopCount++;
        }

        public void PlayOneShot(AudioClip clip)
        {
            PlayOneShot(clip, 1f);
        }

        public void PlayOneShot(AudioClip clip, float volumeScale)
        {
            lastClipPlayed = clip;
            lastVolumePlayed = volumeScale;
            playCount++;
            oneShotCount++;
        }

        // Unity makes a temporary "One shot audio" object for this; here the call is only recorded.
        public static void PlayClipAtPoint(AudioClip clip, Vector3 position)
        {
            PlayClipAtPoint(clip, position, 1f);
        }

        public static void PlayClipAtPoint(AudioClip clip, Vector3 position, float volume)
        {
            lastClipAtPoint = clip;
            lastVolumeAtPoint = volume;
            lastPositionAtPoint = position;
            clipAtPointCount++;
        }

        // A clone has played nothing yet.
        internal override void AfterClone()
        {
            base.AfterClone();
            playing = false;
            lastClipPlayed = null;
            lastVolumePlayed = 0f;
            playCount = 0;
            oneShotCount = 0;
            stopCount = 0;
        }
    }
}
