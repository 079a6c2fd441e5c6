// Stand-in for Unity's ParticleSystem component (UnityEngine.ParticleSystem with its main and
// emission modules). It simulates and renders no particles: it keeps the module settings the
// scripts write and whether Play/Stop left it playing.

namespace UnityEngine
{
    public enum ParticleSystemStopBehavior
    {
        StopEmittingAndClear = 0,
        StopEmitting = 1
    }

    public class ParticleSystem : Component
    {
        // Unity's defaults: start speed 5, simulation speed 1, emission on, play on awake.
        private float mainStartSpeed = 5f;
        private float mainSimulationSpeed = 1f;
        private bool emissionEnabled = true;
        private bool playing = true;
        private bool emitting = true;

        // How many times Play and Stop reached this system (directly or through a parent's
        // withChildren call), and the stop behaviour of the last Stop. For the host and tests.
        public int playCount;
        public int stopCount;
        public ParticleSystemStopBehavior lastStopBehavior = ParticleSystemStopBehavior.StopEmitting;

        // A fresh view on this system's main module each time; writes go through to the system.
        public MainModule main
        {
            get { return new MainModule(this); }
        }

        // A fresh view on this system's emission module each time; writes go through to the system.
        public EmissionModule emission
        {
            get { return new EmissionModule(this); }
        }

        // True after Play until Stop (no particles are simulated, so none linger after Stop).
        public bool isPlaying
        {
            get { return playing; }
        }

        public void Play()
        {
            Play(true);
        }

        // Starts this system and, with withChildren, the particle systems on its child objects.
        public void Play(bool withChildren)
        {
            PlayOne();
            if (withChildren)
            {
                foreach (ParticleSystem child in DescendantSystems())
                {
                    child.PlayOne();
                }
            }
        }

        public void Stop()
        {
            Stop(true, ParticleSystemStopBehavior.StopEmitting);
        }

        public void Stop(bool withChildren)
        {
            Stop(withChildren, ParticleSystemStopBehavior.StopEmitting);
        }

        public void Stop(bool withChildren, ParticleSystemStopBehavior stopBehavior)
        {
            StopOne(stopBehavior);
            if (withChildren)
            {
                foreach (ParticleSystem child in DescendantSystems())
                {
                    child.StopOne(stopBehavior);
                }
            }
        }

        private void PlayOne()
        {
            playing = true;
            emitting = true;
            playCount++;
        }

        private void StopOne(ParticleSystemStopBehavior stopBehavior)
        {
            playing = false;
            emitting = false;
            stopCount++;
            lastStopBehavior = stopBehavior;
        }

        // The particle systems on every object below this one, in hierarchy order.
        private System.Collections.Generic.List<ParticleSystem> DescendantSystems()
        {
            var list = new System.Collections.Generic.List<ParticleSystem>();
            if (gameObject != null)
            {
                CollectBelow(transform, list);
            }
            return list;
        }

        private static void CollectBelow(Transform t, System.Collections.Generic.List<ParticleSystem> list)
        {
            for (int i = 0; i < t.childCount; i++)
            {
                Transform child = t.GetChild(i);
                ParticleSystem ps = child.GetComponent<ParticleSystem>();
                if (ps != null)
                {
                    list.Add(ps);
                }
                CollectBelow(child, list);
            }
        }

        public struct MinMaxCurve
        {
            private float constantValue;

            public MinMaxCurve(float constant)
            {
                constantValue = constant;
            }

            public float constant
            {
                get { return constantValue; }
                set { constantValue = value; }
            }

            public static implicit operator MinMaxCurve(float constant)
            {
                return new MinMaxCurve(constant);
            }
        }

        public struct MainModule
        {
            private readonly ParticleSystem system;

            internal MainModule(ParticleSystem system)
            {
                this.system = system;
            }

            public MinMaxCurve startSpeed
            {
                get { return new MinMaxCurve(system.mainStartSpeed); }
                set { system.mainStartSpeed = value.constant; }
            }

            public float simulationSpeed
            {
                get { return system.mainSimulationSpeed; }
                set { system.mainSimulationSpeed = value; }
            }
        }

        public struct EmissionModule
        {
            private readonly ParticleSystem system;

            internal EmissionModule(ParticleSystem system)
            {
                this.system = system;
            }

            public bool enabled
            {
                get { return system.emissionEnabled; }
                set { system.emissionEnabled = value; }
            }
        }
    }
}
