// Stands in for UnityEngine.Component, Behaviour and MonoBehaviour (coroutines, Invoke, messages).
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Component : Object
    {
        [NonSerialized] internal GameObject m_GameObject;
        [NonSerialized] internal bool m_Awoken;

        public GameObject gameObject { get { return m_GameObject; } }
        public Transform transform { get { return m_GameObject == null ? null : m_GameObject.m_Transform; } }
        /// <summary>
        /// This tag is read-only, unlike Unity's Component.tag, which can also be set and then sets
        /// the tag of the component's GameObject.
        /// </summary>
        public string tag { get { return m_GameObject.tag; } }
        public override string name
        {
            get { return m_GameObject == null ? "" : m_GameObject.name; }
            set { if (m_GameObject != null) m_GameObject.name = value; }
        }
        public bool CompareTag(string t) { return m_GameObject.CompareTag(t); }

        /// Called once the component sits on its GameObject (scene object or asset).
        internal virtual void OnAttached() { }
        /// Called when the component is destroyed.
        internal virtual void OnDetached() { }
        /// Called where Awake would be (first time its object is active in a scene).
        internal virtual void OnEngineAwake() { }

        public T GetComponent<T>() { return m_GameObject.GetComponent<T>(); }
        public Component GetComponent(string type) { return m_GameObject.GetComponent(type); }
        public T GetComponentInChildren<T>() { return m_GameObject.GetComponentInChildren<T>(); }
        public T GetComponentInChildren<T>(bool includeInactive) { return m_GameObject.GetComponentInChildren<T>(includeInactive); }
        public T[] GetComponentsInChildren<T>() { return m_GameObject.GetComponentsInChildren<T>(); }
        public T[] GetComponentsInChildren<T>(bool includeInactive) { return m_GameObject.GetComponentsInChildren<T>(includeInactive); }

        public void SendMessage(string methodName, object value, SendMessageOptions options) { m_GameObject.SendMessage(methodName, value, options); }
    }

    public class Behaviour : Component
    {
        internal bool m_Enabled = true;
        [NonSerialized] internal bool m_EnableCalled;

        public bool enabled
        {
            get { return m_Enabled; }
            set
            {
                if (m_Enabled == value) return;
                m_Enabled = value;
                Engine.EnabledChanged(this);
            }
        }
        public bool isActiveAndEnabled { get { return m_EnableCalled; } }

        /// Hooks for engine components (not scripts): called where OnEnable/OnDisable would be.
        internal virtual void OnEngineEnable() { }
        internal virtual void OnEngineDisable() { }
    }

    public class MonoBehaviour : Behaviour
    {
        [NonSerialized] internal bool m_Started;
        [NonSerialized] internal readonly List<Coroutine> m_Coroutines = new List<Coroutine>();
        [NonSerialized] internal Action m_Update, m_LateUpdate, m_FixedUpdate;

        public Coroutine StartCoroutine(IEnumerator routine) { return Engine.StartCoroutine(this, routine, null); }
        public void StopCoroutine(string methodName) { Engine.StopCoroutine(this, methodName); }

        public void Invoke(string methodName, float time) { Engine.AddInvoke(this, methodName, time, -1f); }
        public void InvokeRepeating(string methodName, float time, float repeatRate)
        {
            if (repeatRate <= 1E-05f && repeatRate != 0f) throw new UnityException("Invoke repeat rate has to be larger than 0.00001F)");
            Engine.AddInvoke(this, methodName, time, repeatRate);
        }
        public void CancelInvoke() { Engine.CancelInvoke(this, null); }
        public void CancelInvoke(string methodName) { Engine.CancelInvoke(this, methodName); }
        public bool IsInvoking(string methodName) { return Engine.IsInvoking(this, methodName); }
    }

    public class UnityException : Exception
    {
        public UnityException() { }
        public UnityException(string message) : base(message) { }
    }
    public class MissingReferenceException : Exception
    {
        public MissingReferenceException(string message) : base(message) { }
    }

    public sealed class Coroutine
    {
        internal MonoBehaviour m_Owner;
        internal string m_MethodName;
        internal readonly Stack<IEnumerator> m_Stack = new Stack<IEnumerator>();
        internal bool m_Done;
        internal int m_Wait;          // 0 next frame, 1 scaled time, 3 coroutine, 4 end of frame
        internal int m_ReadyFrame;
        internal double m_UntilTime;
        internal Coroutine m_WaitFor;
    }

    /// <summary>
    /// Unlike Unity's WaitForSeconds, WaitForEndOfFrame and Coroutine, which derive from
    /// YieldInstruction, these classes derive from nothing, so they cannot be held as a
    /// YieldInstruction.
    /// </summary>
    public sealed class WaitForSeconds
    {
        internal readonly float m_Seconds;
        public WaitForSeconds(float seconds) { m_Seconds = seconds; }
    }
    public sealed class WaitForEndOfFrame { }
}
