// Stand-in for Unity's audio mixer assets (UnityEngine.Audio.AudioMixer, AudioMixerSnapshot).
// It mixes and plays nothing: it keeps the exposed parameter values set on it and the snapshot
// last transitioned to.
using System.Collections.Generic;

namespace UnityEngine.Audio
{
    public class AudioMixer : Object
    {
        private Dictionary<string, float> values = new Dictionary<string, float>();

        // The snapshot whose TransitionTo was called last, and the transition time it was given.
        public AudioMixerSnapshot lastSnapshot;
        public float lastTransitionTime;

        public AudioMixer()
        {
        }

        // A blank placeholder mixer of the given name.
        public AudioMixer(string name)
        {
            this.name = name;
        }

        // Keeps the value of an exposed parameter (every name is taken as exposed) and answers true.
        public bool SetFloat(string name, float value)
        {
            values[name] = value;
            return true;
        }

        // The value last set for the parameter; false (and 0) when it was never set.
        public bool GetFloat(string name, out float value)
        {
            return values.TryGetValue(name, out value);
        }

        // Object.Instantiate(mixer) gives a copy with its own parameter values.
        internal override void AfterClone()
        {
            base.AfterClone();
            values = new Dictionary<string, float>(values);
        }
    }

    public class AudioMixerSnapshot : Object
    {
        private AudioMixer mixer;

        // The snapshot whose TransitionTo was called last, whatever its mixer, and its time.
        public static AudioMixerSnapshot lastTransitioned;
        public static float lastTransitionTime;

        // How many times TransitionTo was called on this snapshot.
        public int transitionCount;

        public AudioMixerSnapshot()
        {
        }

        // A snapshot of the given name belonging to `mixer`.
        public AudioMixerSnapshot(string name, AudioMixer mixer)
        {
            this.mixer = mixer;
            this.name = name;
        }

        // Makes this the mixer's current snapshot; the timeToReach seconds are only recorded.
        public void TransitionTo(float timeToReach)
        {
            transitionCount++;
            lastTransitioned = this;
            lastTransitionTime = timeToReach;
            if (!ReferenceEquals(mixer, null))
            {
                mixer.lastSnapshot = this;
                mixer.lastTransitionTime = timeToReach;
            }
        }
    }
}
