// Stand-in for Unity's events (UnityEngine.Events.UnityAction, UnityEvent, UnityEvent<T0>):
// listeners added at run time, called in the order they were added. No editor (persistent)
// listeners exist here.
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public delegate void UnityAction<T0>(T0 arg0);

    public class UnityEvent
    {
        private readonly List<UnityAction> listeners = new List<UnityAction>();

        // How many listeners are added. For the host and tests.
        public int listenerCount
        {
            get { return listeners.Count; }
        }

        public void AddListener(UnityAction call)
        {
            listeners.Add(call);
        }

        public void RemoveListener(UnityAction call)
        {
            listeners.Remove(call);
        }

        public void RemoveAllListeners()
        {
            listeners.Clear();
        }

        // Calls the listeners added before the call started, in order.
        public void Invoke()
        {
            UnityAction[] calls = listeners.ToArray();
            for (int i = 0; i < calls.Length; i++)
            {
                calls[i]();
            }
        }
    }

    public class UnityEvent<T0>
    {
        private readonly List<UnityAction<T0>> listeners = new List<UnityAction<T0>>();

        // How many listeners are added. For the host and tests.
        public int listenerCount
        {
            get { return listeners.Count; }
        }

        public void AddListener(UnityAction<T0> call)
        {
            listeners.Add(call);
        }

        public void RemoveListener(UnityAction<T0> call)
        {
            listeners.Remove(call);
        }

        public void RemoveAllListeners()
        {
            listeners.Clear();
        }

        // Calls the listeners added before the call started, in order.
        public void Invoke(T0 arg0)
        {
            UnityAction<T0>[] calls = listeners.ToArray();
            for (int i = 0; i < calls.Length; i++)
            {
                calls[i](arg0);
            }
        }
    }
}
