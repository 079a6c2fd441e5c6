// Stand-in for Unity's Component, Behaviour and MonoBehaviour, with coroutines
// (WaitForSeconds on scaled time, WaitForSecondsRealtime, yield return null, nested coroutines).
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Component : Object
    {
        internal GameObject owner;

        public GameObject gameObject
        {
            get { return owner; }
        }

        public Transform transform
        {
            get { return owner.transform; }
        }

        public string tag
        {
            get { return owner.tag; }
            set { owner.tag = value; }
        }

        public bool CompareTag(string t)
        {
            return owner.CompareTag(t);
        }

        public T GetComponent<T>()
        {
            return owner.GetComponent<T>();
        }

        public Component GetComponent(System.Type type)
        {
            return owner.GetComponent(type);
        }

        public T[] GetComponents<T>()
        {
            return owner.GetComponents<T>();
        }

        public T GetComponentInChildren<T>()
        {
            return owner.GetComponentInChildren<T>();
        }

        public T[] GetComponentsInChildren<T>()
        {
            return owner.GetComponentsInChildren<T>();
        }

        public T GetComponentInParent<T>()
        {
            return owner.GetComponentInParent<T>();
        }

        internal virtual void ResetLifecycle()
        {
        }
    }

    public class Behaviour : Component
    {
        private bool isEnabled = true;

        public bool enabled
        {
            get { return isEnabled; }
            set
            {
                if (isEnabled == value)
                {
                    return;
                }
                isEnabled = value;
                EngineHost.EnabledChanged(this);
            }
        }

        public bool isActiveAndEnabled
        {
            get { return isEnabled && owner.activeInHierarchy; }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken;
        internal bool started;
        internal bool onEnableSent;
        internal List<Coroutine> coroutines = new List<Coroutine>();

        internal override void ResetLifecycle()
        {
            awoken = false;
            started = false;
            onEnableSent = false;
            coroutines = new List<Coroutine>();
        }

        /// <summary>
        /// Runs the routine's first step at once, as Unity does. It also starts on an inactive
        /// object, where Unity logs an error and starts nothing.
        /// </summary>
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            var co = new Coroutine(this, routine);
            coroutines.Add(co);
            co.Step();
            return co;
        }

        public void StopAllCoroutines()
        {
            foreach (Coroutine co in coroutines)
            {
                co.finished = true;
            }
            coroutines.Clear();
        }
    }

    public class YieldInstruction
    {
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal readonly MonoBehaviour owner;
        internal readonly IEnumerator routine;
        internal bool finished;
        internal int lastStepFrame = -1;
        private float resumeScaled = -1f;
        private Coroutine waitingFor;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            this.owner = owner;
            this.routine = routine;
        }

        internal bool Ready()
        {
            if (waitingFor != null)
            {
                return waitingFor.finished;
            }
            if (resumeScaled >= 0f)
            {
                return Time.time >= resumeScaled;
            }
            return true;
        }

        // Runs the routine to its next yield and records what it waits for.
        internal void Step()
        {
            lastStepFrame = Time.frameCount;
            waitingFor = null;
            resumeScaled = -1f;
            bool more;
            try
            {
                more = routine.MoveNext();
            }
            catch (System.Exception e)
            {
                Debug.LogException(e);
                more = false;
            }
            if (!more)
            {
                finished = true;
                owner.coroutines.Remove(this);
                return;
            }
            // Only a WaitForSeconds, a Coroutine and an IEnumerator are waited on. Any other
            // value, null included, resumes at the next frame's coroutine pass, after Update and
            // before LateUpdate. So yield instructions that Unity resumes at another point of the
            // frame resume there too in this stub.
            object current = routine.Current;
            if (current is WaitForSeconds w)
            {
                resumeScaled = Time.time + w.seconds;
            }
            else if (current is Coroutine c)
            {
                waitingFor = c;
            }
            else if (current is IEnumerator nested)
            {
                waitingFor = owner.StartCoroutine(nested);
            }
        }
    }
}
