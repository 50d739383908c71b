// Stand-in for UnityEngine.Events (UnityEvent, UnityAction): listeners run in the order added.
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);

    public abstract class UnityEventBase
    {
        // Instantiate copies the listeners (re-pointing those whose target is a component inside the
        // copied hierarchy): listeners the Player adds to a prefab stand for inspector-set ones.
        protected List<Delegate> _listeners = new List<Delegate>();

        protected void Add(Delegate d) { if (d != null) (_listeners ??= new List<Delegate>()).Add(d); }
        protected void Remove(Delegate d)
        {
            if (_listeners == null) return;
            int i = _listeners.LastIndexOf(d);
            if (i >= 0) _listeners.RemoveAt(i);
        }
        public void RemoveAllListeners() { _listeners?.Clear(); }
        // A snapshot, so listeners may add or remove listeners while the event runs.
        protected Delegate[] Snapshot() { return _listeners == null ? Array.Empty<Delegate>() : _listeners.ToArray(); }
    }

    [Serializable]
    public class UnityEvent : UnityEventBase
    {
        public void AddListener(UnityAction call) { Add(call); }
        public void RemoveListener(UnityAction call) { Remove(call); }
        public void Invoke()
        {
            foreach (var d in Snapshot()) ((UnityAction)d)();
        }
    }

    [Serializable]
    public class UnityEvent<T0> : UnityEventBase
    {
        public void AddListener(UnityAction<T0> call) { Add(call); }
        public void RemoveListener(UnityAction<T0> call) { Remove(call); }
        public void Invoke(T0 arg0)
        {
            foreach (var d in Snapshot()) ((UnityAction<T0>)d)(arg0);
        }
    }
}
