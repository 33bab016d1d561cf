// Stand-in for the Unity engine's GameObject (UnityEngine); plain, written from what src/ calls.
// Every GameObject's transform is a RectTransform. `new GameObject()` is created in the scene.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> m_Components = new List<Component>();
        internal bool m_Active = true;
        internal bool m_InScene;
        internal bool m_KeepOnLoad;
        private readonly RectTransform m_Transform;

        public GameObject(string InName) : this(InName, true) { }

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
            // Setting the active state of a destroyed object quietly does nothing in this stub,
            // unlike Unity, which throws a MissingReferenceException when a destroyed GameObject
            // is used.
            if (m_Active == InValue || m_Destroyed) return;
            m_Active = InValue;
            Engine.Refresh(this);
        }

        #region Components

        public T AddComponent<T>() where T : Component
        {
            // RequireComponent and DisallowMultipleComponent are not applied in this stub, unlike
            // Unity, which adds the required components first and refuses a second copy of a
            // component that disallows it.
            Component component = AddComponentInternal(typeof(T));
            Engine.RefreshComponent(component);
            return (T)component;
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

        #endregion

        // By path "a/b" among active scene objects.
        public static GameObject Find(string InName)
        {
            string[] parts = InName.Split('/');
            foreach (GameObject go in Engine.SceneObjects(true))
            {
                if (go.name != parts[parts.Length - 1]) continue;
                Transform t = go.transform;
                int i = parts.Length - 1;
                while (i > 0 && t.m_Parent != null && t.m_Parent.name == parts[i - 1])
                {
                    t = t.m_Parent;
                    i--;
                }
                if (i == 0) return go;
            }
            return null;
        }
    }
}
