// Stand-in for the Unity engine's player loop (UnityEngine internals); plain, written from what src/ calls.
// Holds the scene roots, sends the script messages, runs the frame and the end-of-frame destroys.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    internal static class Engine
    {
        internal static readonly List<GameObject> Roots = new List<GameObject>();
        private static readonly List<KeyValuePair<Object, float>> destroyQueue = new List<KeyValuePair<Object, float>>();
        private static readonly Dictionary<string, MethodInfo> messageCache = new Dictionary<string, MethodInfo>();

        #region Messages

        // Calls the most derived method of that name taking the arguments' types, any access; false when
        // there is none.
        internal static bool Send(Object InTarget, string InName, params object[] InArgs)
        {
            Type[] types = Type.GetTypeArray(InArgs);
            string key = InTarget.GetType().FullName + ":" + InName + ":" + string.Join<Type>(",", types);
            MethodInfo method;
            if (!messageCache.TryGetValue(key, out method))
            {
                for (Type t = InTarget.GetType(); method == null && t != typeof(Object); t = t.BaseType)
                {
                    method = t.GetMethod(InName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, types, null);
                }
                messageCache[key] = method;
            }
            if (method != null) Invoke(InTarget, method, InArgs);
            return method != null;
        }

        // Like Unity, an exception in a script is logged and the frame goes on.
        internal static void Invoke(object InTarget, MethodInfo InMethod, object[] InArgs)
        {
            try
            {
                InMethod.Invoke(InTarget, InArgs);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException);
            }
        }

        #endregion

        #region Hierarchy

        internal static List<GameObject> Subtree(GameObject InRoot)
        {
            List<GameObject> result = new List<GameObject>();
            AddSubtree(InRoot.transform, result);
            return result;
        }

        private static void AddSubtree(Transform InTransform, List<GameObject> InResult)
        {
            InResult.Add(InTransform.gameObject);
            foreach (Transform child in InTransform.m_Children) AddSubtree(child, InResult);
        }

        internal static IEnumerable<GameObject> SceneObjects(bool InActiveOnly)
        {
            foreach (GameObject root in Roots.ToArray())
            {
                foreach (GameObject go in Subtree(root))
                {
                    if (!go.m_Destroyed && (!InActiveOnly || go.activeInHierarchy)) yield return go;
                }
            }
        }

        internal static IEnumerable<Object> FindSceneObjects(Type InType)
        {
            foreach (GameObject go in SceneObjects(true))
            {
                foreach (Component c in go.m_Components.ToArray())
                {
                    if (InType.IsInstanceOfType(c) && !c.m_Destroyed) yield return c;
                }
            }
        }

        // Runs Awake/OnEnable/OnDisable on the tree as its active state now requires.
        internal static void Refresh(GameObject InRoot)
        {
            foreach (GameObject go in Subtree(InRoot))
            {
                foreach (Component c in go.m_Components.ToArray()) RefreshComponent(c);
            }
        }

        internal static void RefreshComponent(Component InComponent)
        {
            Behaviour b = InComponent as Behaviour;
            if (b == null || b.m_Destroyed) return;
            GameObject go = b.m_GameObject;
            bool active = go.m_InScene && !go.m_Destroyed && go.activeInHierarchy;
            if (active && !b.m_Awoken)
            {
                b.m_Awoken = true;
                if (b is MonoBehaviour) Send(b, "Awake");
                if (b.m_Destroyed) return;
                active = !go.m_Destroyed && go.activeInHierarchy;
            }
            if (!active && b is MonoBehaviour mb) mb.StopAllCoroutines();
            bool live = active && b.enabled;
            if (live == b.m_Live) return;
            b.m_Live = live;
            if (live)
            {
                b.OnEngineEnable();
                if (b is MonoBehaviour) Send(b, "OnEnable");
            }
            else
            {
                b.OnEngineDisable();
                if (b is MonoBehaviour) Send(b, "OnDisable");
            }
        }

        #endregion

        #region Destroy

        internal static void QueueDestroy(Object InObj, float InTime)
        {
            destroyQueue.Add(new KeyValuePair<Object, float>(InObj, InTime));
        }

        internal static void RunDestroyQueue()
        {
            List<KeyValuePair<Object, float>> due = destroyQueue.FindAll(p => p.Value <= Time.time);
            destroyQueue.RemoveAll(p => p.Value <= Time.time);
            foreach (var pair in due) DestroyNow(pair.Key);
        }

        internal static void DestroyNow(Object InObj)
        {
            if (!Object.IsAlive(InObj)) return;
            if (InObj is GameObject go)
            {
                List<GameObject> all = Subtree(go);
                foreach (GameObject g in all)
                {
                    foreach (Component c in g.m_Components.ToArray()) DisableForDestroy(c);
                }
                foreach (GameObject g in all)
                {
                    foreach (Component c in g.m_Components.ToArray()) SendOnDestroy(c);
                }
                if (go.transform.m_Parent != null) go.transform.m_Parent.m_Children.Remove(go.transform);
                Roots.Remove(go);
                foreach (GameObject g in all)
                {
                    g.m_Destroyed = true;
                    foreach (Component c in g.m_Components) c.m_Destroyed = true;
                }
            }
            else if (InObj is Component component)
            {
                DisableForDestroy(component);
                SendOnDestroy(component);
                component.m_GameObject.m_Components.Remove(component);
                component.m_Destroyed = true;
            }
            else
            {
                InObj.m_Destroyed = true;
            }
        }

        private static void DisableForDestroy(Component InComponent)
        {
            Behaviour b = InComponent as Behaviour;
            if (b == null || !b.m_Live) return;
            b.m_Live = false;
            b.OnEngineDisable();
            if (b is MonoBehaviour) Send(b, "OnDisable");
        }

        private static void SendOnDestroy(Component InComponent)
        {
            if (!(InComponent is MonoBehaviour mb)) return;
            mb.StopAllCoroutines();
            if (mb.m_Awoken) Send(mb, "OnDestroy");
        }

        #endregion

        #region Frame

        internal static List<MonoBehaviour> LiveBehaviours()
        {
            List<MonoBehaviour> result = new List<MonoBehaviour>();
            foreach (GameObject go in SceneObjects(true))
            {
                foreach (Component c in go.m_Components)
                {
                    if (c is MonoBehaviour mb && mb.m_Live) result.Add(mb);
                }
            }
            return result;
        }

        private static void SendToLive(string InMessage, bool InStartedOnly)
        {
            foreach (MonoBehaviour mb in LiveBehaviours())
            {
                if (mb.m_Live && (!InStartedOnly || mb.m_Started)) Send(mb, InMessage);
            }
        }

        internal static void Frame(float InDeltaTime)
        {
            Time.Advance(InDeltaTime);
            Input.BeginFrame();
            SceneManagement.SceneManager.RunPendingLoads();
            Networking.WebRequests.CompleteFinished();
            AndroidJavaObject.DeliverMessages();
            foreach (MonoBehaviour mb in LiveBehaviours())
            {
                if (mb.m_Live && !mb.m_Started)
                {
                    mb.m_Started = true;
                    Send(mb, "Start");
                }
            }
            // Each frame here sends only Start, Update and OnGUI. Unity also sends FixedUpdate and
            // LateUpdate, which this stub never calls.
            SendToLive("Update", true);
            CoroutineRunner.Run(false);
            GUI.BeginPass();
            // OnGUI is sent once per frame in this stub, whereas Unity calls it once per GUI
            // event, usually several times a frame.
            SendToLive("OnGUI", false);
            CoroutineRunner.Run(true);
            RunDestroyQueue();
        }

        internal static void Reset()
        {
            foreach (GameObject root in Roots.ToArray()) DestroyNow(root);
            Roots.Clear();
            destroyQueue.Clear();
            CoroutineRunner.Clear();
        }

        #endregion
    }
}
