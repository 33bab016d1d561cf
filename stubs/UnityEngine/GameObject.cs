// Stand-in for the Unity engine's GameObject (UnityEngine); plain, written from what src/ calls.
// Every GameObject's transform is a RectTransform. `new GameObject()` is created in the scene.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public enum SendMessageOptions { RequireReceiver = 0, DontRequireReceiver = 1 }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> m_Components = new List<Component>();
        internal bool m_Active = true;
        internal bool m_InScene;
        internal bool m_KeepOnLoad;
        private readonly RectTransform m_Transform;

        public GameObject() : this("New Game Object") { }

        public GameObject(string InName) : this(InName, true) { }

        public GameObject(string InName, params Type[] InComponents) : this(InName, true)
        {
            foreach (Type type in InComponents) AddComponent(type);
        }

        // InInScene false builds a prefab object: no messages, not found by Find.
        internal GameObject(string InName, bool InInScene)
        {
            name = InName;
            m_InScene = InInScene;
            m_Transform = new RectTransform();
            m_Transform.m_GameObject = this;
            m_Components.Add(m_Transform);
            if (InInScene) Engine.Roots.Add(this);
        }

        public Transform transform { get { return m_Transform; } }
        public GameObject gameObject { get { return this; } }
        public string tag { get; set; } = "Untagged";
        public int layer { get; set; }
        public bool activeSelf { get { return m_Active; } }

        public bool activeInHierarchy
        {
            get
            {
                for (Transform t = m_Transform; t != null; t = t.m_Parent)
                {
                    if (!t.m_GameObject.m_Active) return false;
                }
                return true;
            }
        }

        public void SetActive(bool InValue)
        {
            if (m_Active == InValue || m_Destroyed) return;
            m_Active = InValue;
            Engine.Refresh(this);
        }

        public bool CompareTag(string InTag) { return tag == InTag; }

        #region Components

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        public Component AddComponent(Type InType)
        {
            if (typeof(Transform).IsAssignableFrom(InType))
            {
                Debug.LogError("Can't add component '" + InType.Name + "' to " + name + " because it already has a Transform.");
                return null;
            }
            Component component = AddComponentInternal(InType);
            Engine.RefreshComponent(component);
            return component;
        }

        internal Component AddComponentInternal(Type InType)
        {
            Component component = (Component)Activator.CreateInstance(InType, true);
            component.m_GameObject = this;
            m_Components.Add(component);
            return component;
        }

        public T GetComponent<T>()
        {
            foreach (Component c in m_Components)
            {
                if (c is T found && !c.m_Destroyed) return found;
            }
            return default(T);
        }

        public Component GetComponent(Type InType)
        {
            foreach (Component c in m_Components)
            {
                if (InType.IsInstanceOfType(c) && !c.m_Destroyed) return c;
            }
            return null;
        }

        public T[] GetComponents<T>()
        {
            List<T> result = new List<T>();
            foreach (Component c in m_Components)
            {
                if (c is T found && !c.m_Destroyed) result.Add(found);
            }
            return result.ToArray();
        }

        public T GetComponentInChildren<T>() { return GetComponentInChildren<T>(false); }

        public T GetComponentInChildren<T>(bool InIncludeInactive)
        {
            T[] all = GetComponentsInChildren<T>(InIncludeInactive);
            return all.Length > 0 ? all[0] : default(T);
        }

        public Component GetComponentInChildren(Type InType, bool InIncludeInactive = false)
        {
            foreach (GameObject go in Engine.Subtree(this))
            {
                if (!InIncludeInactive && !go.activeInHierarchy) continue;
                Component c = go.GetComponent(InType);
                if (c != null) return c;
            }
            return null;
        }

        public T[] GetComponentsInChildren<T>(bool InIncludeInactive = false)
        {
            List<T> result = new List<T>();
            foreach (GameObject go in Engine.Subtree(this))
            {
                if (InIncludeInactive || go.activeInHierarchy) result.AddRange(go.GetComponents<T>());
            }
            return result.ToArray();
        }

        public T GetComponentInParent<T>()
        {
            for (Transform t = m_Transform; t != null; t = t.m_Parent)
            {
                if (!t.m_GameObject.activeInHierarchy) continue;
                T found = t.m_GameObject.GetComponent<T>();
                if (found != null) return found;
            }
            return default(T);
        }

        public Component GetComponentInParent(Type InType)
        {
            for (Transform t = m_Transform; t != null; t = t.m_Parent)
            {
                if (!t.m_GameObject.activeInHierarchy) continue;
                Component found = t.m_GameObject.GetComponent(InType);
                if (found != null) return found;
            }
            return null;
        }

        #endregion

        // Calls the method on every MonoBehaviour of this object, private ones too.
        public void SendMessage(string InMethodName, object InValue = null, SendMessageOptions InOptions = SendMessageOptions.RequireReceiver)
        {
            bool received = false;
            foreach (Component c in m_Components.ToArray())
            {
                if (!(c is MonoBehaviour) || c.m_Destroyed) continue;
                for (Type t = c.GetType(); t != null && t != typeof(MonoBehaviour); t = t.BaseType)
                {
                    MethodInfo method = null;
                    foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        if (m.Name == InMethodName && m.GetParameters().Length <= 1) { method = m; break; }
                    }
                    if (method == null) continue;
                    received = true;
                    object[] args = method.GetParameters().Length == 1 ? new object[] { InValue } : null;
                    Engine.Invoke(c, method, args);
                    break;
                }
            }
            if (!received && InOptions == SendMessageOptions.RequireReceiver)
            {
                Debug.LogError("SendMessage " + InMethodName + " has no receiver!");
            }
        }

        // By name, or by path "a/b" (a leading '/' anchors at a root), among active scene objects.
        public static GameObject Find(string InName)
        {
            bool anchored = InName.StartsWith("/");
            string[] parts = InName.Trim('/').Split('/');
            foreach (GameObject root in Engine.Roots.ToArray())
            {
                foreach (GameObject go in Engine.Subtree(root))
                {
                    if (go.m_Destroyed || !go.activeInHierarchy || go.name != parts[parts.Length - 1]) continue;
                    Transform t = go.transform;
                    int i = parts.Length - 1;
                    while (i > 0 && t.m_Parent != null && t.m_Parent.name == parts[i - 1])
                    {
                        t = t.m_Parent;
                        i--;
                    }
                    if (i == 0 && (!anchored || t.m_Parent == null)) return go;
                }
            }
            return null;
        }
    }
}
