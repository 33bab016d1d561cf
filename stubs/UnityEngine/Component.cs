// Stand-in for the Unity engine's Component, Behaviour and MonoBehaviour (UnityEngine); plain, written from
// what src/ calls. Messages (Awake, Start, Update, ...) are found by reflection, private ones too.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Component : Object
    {
        internal GameObject m_GameObject;

        public GameObject gameObject { get { return m_GameObject; } }
        public Transform transform { get { return m_GameObject.transform; } }

        public string tag
        {
            get { return m_GameObject.tag; }
            set { m_GameObject.tag = value; }
        }

        internal override string GetNameInternal() { return m_GameObject != null ? m_GameObject.name : base.GetNameInternal(); }

        internal override void SetNameInternal(string InName)
        {
            if (m_GameObject != null) m_GameObject.name = InName;
            else base.SetNameInternal(InName);
        }

        public bool CompareTag(string InTag) { return m_GameObject.CompareTag(InTag); }

        public T GetComponent<T>() { return m_GameObject.GetComponent<T>(); }
        public Component GetComponent(Type InType) { return m_GameObject.GetComponent(InType); }
        public T[] GetComponents<T>() { return m_GameObject.GetComponents<T>(); }
        public T GetComponentInChildren<T>() { return m_GameObject.GetComponentInChildren<T>(false); }
        public T GetComponentInChildren<T>(bool InIncludeInactive) { return m_GameObject.GetComponentInChildren<T>(InIncludeInactive); }
        public T[] GetComponentsInChildren<T>(bool InIncludeInactive = false) { return m_GameObject.GetComponentsInChildren<T>(InIncludeInactive); }
        public T GetComponentInParent<T>() { return m_GameObject.GetComponentInParent<T>(); }

        public void SendMessage(string InMethodName, object InValue = null, SendMessageOptions InOptions = SendMessageOptions.RequireReceiver)
        {
            m_GameObject.SendMessage(InMethodName, InValue, InOptions);
        }

        // Engine hooks for built-in components (e.g. AudioSource.playOnAwake); scripts use messages.
        internal virtual void OnEngineEnable() { }
        internal virtual void OnEngineDisable() { }
    }

    public class Behaviour : Component
    {
        [SerializeField] private bool m_Enabled = true;
        internal bool m_Awoken;
        internal bool m_Live;

        public bool enabled
        {
            get { return m_Enabled; }
            set
            {
                if (m_Enabled == value) return;
                m_Enabled = value;
                Engine.RefreshComponent(this);
            }
        }

        public bool isActiveAndEnabled { get { return m_Live; } }
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool m_Started;
        internal readonly List<Coroutine> m_Coroutines = new List<Coroutine>();

        public bool useGUILayout { get; set; } = true;

        public Coroutine StartCoroutine(IEnumerator InRoutine)
        {
            if (InRoutine == null) return null;
            if (m_Destroyed || !m_GameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + name + "' is inactive!");
                return null;
            }
            return CoroutineRunner.Start(this, InRoutine);
        }

        public void StopCoroutine(IEnumerator InRoutine)
        {
            foreach (Coroutine c in m_Coroutines.ToArray())
            {
                if (c.m_Root == InRoutine) CoroutineRunner.Stop(c);
            }
        }

        public void StopCoroutine(Coroutine InRoutine)
        {
            if (InRoutine != null && InRoutine.m_Owner == this) CoroutineRunner.Stop(InRoutine);
        }

        public void StopAllCoroutines()
        {
            foreach (Coroutine c in m_Coroutines.ToArray()) CoroutineRunner.Stop(c);
        }

        public static void print(object InMessage) { Debug.Log(InMessage); }
    }
}
