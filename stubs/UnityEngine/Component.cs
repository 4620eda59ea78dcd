// Part of the Unity stand-in: Component, Behaviour and MonoBehaviour (messages, coroutines, Invoke).
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Component : Object
    {
        internal GameObject m_GameObject;

        public GameObject gameObject { get { return m_GameObject; } }
        public Transform transform { get { return (object)m_GameObject == null ? null : m_GameObject.m_Transform; } }
        public string tag { get { return m_GameObject.tag; } set { m_GameObject.tag = value; } }
        /// <summary>
        /// The tag is compared as a plain string, so a tag that is not defined gives false here,
        /// where Unity reports the undefined tag as an error.
        /// </summary>
        public bool CompareTag(string t) { return m_GameObject.tag == t; }

        public Component GetComponent(Type type) { return m_GameObject.GetComponent(type); }
        public T GetComponent<T>() { return m_GameObject.GetComponent<T>(); }
        public Component GetComponentInChildren(Type t) { return m_GameObject.GetComponentInChildren(t); }
        public T GetComponentInChildren<T>(bool includeInactive = false) { return m_GameObject.GetComponentInChildren<T>(includeInactive); }
        public Component GetComponentInParent(Type t) { return m_GameObject.GetComponentInParent(t); }
        public T GetComponentInParent<T>() { return m_GameObject.GetComponentInParent<T>(); }
        public Component[] GetComponents(Type type) { return m_GameObject.GetComponents(type); }
        public T[] GetComponents<T>() { return m_GameObject.GetComponents<T>(); }
        public void GetComponents<T>(List<T> results) { m_GameObject.GetComponents(results); }
        public Component[] GetComponentsInChildren(Type t, bool includeInactive = false) { return m_GameObject.GetComponentsInChildren(t, includeInactive); }
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) { return m_GameObject.GetComponentsInChildren<T>(includeInactive); }
        public T[] GetComponentsInChildren<T>() { return m_GameObject.GetComponentsInChildren<T>(false); }
        public void GetComponentsInChildren<T>(bool includeInactive, List<T> result) { m_GameObject.GetComponentsInChildren(includeInactive, result); }
        public void GetComponentsInChildren<T>(List<T> results) { m_GameObject.GetComponentsInChildren(false, results); }
        public T[] GetComponentsInParent<T>(bool includeInactive = false) { return m_GameObject.GetComponentsInParent<T>(includeInactive); }

        public void SendMessage(string methodName) { m_GameObject.SendMessage(methodName); }
        public void SendMessage(string methodName, object value) { m_GameObject.SendMessage(methodName, value); }
        public void SendMessage(string methodName, SendMessageOptions options) { m_GameObject.SendMessage(methodName, options); }
        public void SendMessage(string methodName, object value, SendMessageOptions options) { m_GameObject.SendMessage(methodName, value, options); }
        public void BroadcastMessage(string methodName) { m_GameObject.BroadcastMessage(methodName); }
        public void BroadcastMessage(string methodName, object parameter) { m_GameObject.BroadcastMessage(methodName, parameter); }
        public void BroadcastMessage(string methodName, SendMessageOptions options) { m_GameObject.BroadcastMessage(methodName, options); }
        public void BroadcastMessage(string methodName, object parameter, SendMessageOptions options) { m_GameObject.BroadcastMessage(methodName, parameter, options); }
    }

    public class Behaviour : Component
    {
        internal bool m_Enabled = true;
        internal bool m_EnableSent;

        public bool enabled
        {
            get { return m_Enabled; }
            set
            {
                if (m_Enabled == value) return;
                m_Enabled = value;
                if ((object)m_GameObject == null || !m_GameObject.m_ActiveState || m_Destroyed) return;
                if (value) Activated(); else Deactivated();
            }
        }
        public bool isActiveAndEnabled { get { return m_Enabled && (object)m_GameObject != null && m_GameObject.m_ActiveState && !m_Destroyed; } }

        internal virtual void Activated() { }
        internal virtual void Deactivated() { }
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool m_Awoken, m_Started;


        internal override void Activated()
        {
            if (!m_Awoken)
            {
                m_Awoken = true;
                Engine.SendMessage(this, "Awake", null, 0);
            }
            if (m_Enabled && !m_EnableSent && !m_Destroyed && m_GameObject.m_ActiveState)
            {
                m_EnableSent = true;
                if (!m_Started) Engine.s_PendingStart.Add(this);
                Engine.SendMessage(this, "OnEnable", null, 0);
            }
        }

        internal override void Deactivated()
        {
            if (!m_GameObject.m_ActiveState) Engine.StopCoroutines(this, null);
            if (!m_EnableSent) return;
            m_EnableSent = false;
            Engine.SendMessage(this, "OnDisable", null, 0);
        }

        public Coroutine StartCoroutine(IEnumerator routine) { return Engine.StartCoroutine(this, routine, null); }
        public Coroutine StartCoroutine(string methodName) { return StartCoroutine(methodName, null); }
        public Coroutine StartCoroutine(string methodName, object value)
        {
            object r = Engine.Invoke(this, methodName, value, value == null ? 0 : 1, out bool found);
            if (!found) Debug.LogError("Coroutine '" + methodName + "' couldn't be started!");
            return r is IEnumerator e ? Engine.StartCoroutine(this, e, methodName) : null;
        }
        public void StopCoroutine(IEnumerator routine) { Engine.StopCoroutines(this, routine); }
        public void StopCoroutine(Coroutine routine) { if ((object)routine != null) routine.m_Done = true; }
        public void StopCoroutine(string methodName) { Engine.StopCoroutines(this, methodName); }
        public void StopAllCoroutines() { Engine.StopCoroutines(this, null); }

        public void Invoke(string methodName, float time) { Engine.s_Invokes.Add(new Engine.Invocation { owner = this, method = methodName, due = Engine.s_Time + time, repeat = -1 }); }
        /// <summary>
        /// Any repeat rate is queued here, including zero or a negative one, whereas Unity rejects
        /// a repeat rate that is not above a small positive minimum.
        /// </summary>
        public void InvokeRepeating(string methodName, float time, float repeatRate) { Engine.s_Invokes.Add(new Engine.Invocation { owner = this, method = methodName, due = Engine.s_Time + time, repeat = repeatRate }); }
        public void CancelInvoke() { Engine.s_Invokes.RemoveAll(i => i.owner == (object)this); }
        public void CancelInvoke(string methodName) { Engine.s_Invokes.RemoveAll(i => i.owner == (object)this && i.method == methodName); }

    }
}
