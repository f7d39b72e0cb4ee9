// Stands in for UnityEngine.Events: UnityAction delegates and UnityEvent with runtime listeners.
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);

    /// Listeners run in the order added; Invoke from host code runs on the engine (see Engine.Do).
    [Serializable]
    public abstract class UnityEventBase
    {
        [SerializeField] internal List<Delegate> m_Listeners = new List<Delegate>();

        internal void Add(Delegate d) { if (d != null) m_Listeners.Add(d); }
        internal void Fire(Action<Delegate> call)
        {
            Delegate[] list = m_Listeners.ToArray();
            Engine.Enter(() => { foreach (Delegate d in list) call(d); });
        }
    }

    [Serializable]
    public class UnityEvent : UnityEventBase
    {
        public void AddListener(UnityAction call) { Add(call); }
        public void Invoke() { Fire(d => ((UnityAction)d)()); }
    }

    [Serializable]
    public class UnityEvent<T0> : UnityEventBase
    {
        public void AddListener(UnityAction<T0> call) { Add(call); }
        public void Invoke(T0 arg0) { Fire(d => ((UnityAction<T0>)d)(arg0)); }
    }
}
