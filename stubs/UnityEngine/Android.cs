// Stand-in for the Unity engine's Java bridge (UnityEngine: AndroidJavaObject, AndroidJavaClass,
// AndroidJavaProxy); plain, written from what src/ calls. No device is rebuilt: every call and field read is
// recorded in AndroidJavaObject.Calls ("<object>.<method>(<args>)") and logged as "[Android] ...";
// answers come from AndroidJavaObject.Answers, keyed by method or field name.
using System;
using System.Collections.Generic;
using System.Globalization;

namespace UnityEngine
{
    public class AndroidJavaObject
    {
        public static readonly List<string> Calls = new List<string>();

        public static readonly Dictionary<string, object> Answers = new Dictionary<string, object>
        {
            ["isRewardedVideoReady"] = true,
            ["isInterstitialReady"] = true,
        };

        // UnitySendMessage calls from the native side (object, method, argument), delivered next frame.
        private static readonly List<string[]> messages = new List<string[]>();
        private readonly string javaName;

        public AndroidJavaObject(string InClassName) { javaName = InClassName; }

        public void Call(string InMethod, params object[] InArgs) { Call<object>(InMethod, InArgs); }

        public T Call<T>(string InMethod, params object[] InArgs)
        {
            string call = Record(InMethod, InArgs);
            // The native side answers a shown rewarded video with its reward notice.
            if (InMethod == "showRewardVideo") messages.Add(new[] { "ADManager", "onWordRewardedVideoAdRewarded", "reward" });
            return Answer<T>(InMethod, call, default(T));
        }

        public T CallStatic<T>(string InMethod, params object[] InArgs) { return Call<T>(InMethod, InArgs); }

        // A string field nobody answered reads as its own name (e.g. Intent.ACTION_SENDTO).
        public T GetStatic<T>(string InField)
        {
            string call = Record(InField, null);
            return Answer<T>(InField, call, typeof(T) == typeof(string) ? (T)(object)InField : default(T));
        }

        // Its name stands for it in a recorded call.
        public override string ToString() { return javaName; }

        private string Record(string InMember, object[] InArgs)
        {
            string call = javaName + "." + InMember;
            if (InArgs != null)
            {
                List<string> args = new List<string>();
                foreach (object arg in InArgs) args.Add(Convert.ToString(arg, CultureInfo.InvariantCulture));
                call += "(" + string.Join(", ", args) + ")";
            }
            Calls.Add(call);
            Debug.Log("[Android] " + call);
            return call;
        }

        // An unanswered AndroidJavaObject is a new recorded object named after the call.
        private static T Answer<T>(string InKey, string InCall, T InDefault)
        {
            object value;
            if (Answers.TryGetValue(InKey, out value)) return (T)value;
            return typeof(T) == typeof(AndroidJavaObject) ? (T)(object)new AndroidJavaObject(InCall) : InDefault;
        }

        // At the start of a frame, each message goes to the scripts of the object of that name.
        internal static void DeliverMessages()
        {
            string[][] due = messages.ToArray();
            messages.Clear();
            foreach (string[] message in due)
            {
                GameObject target = GameObject.Find(message[0]);
                bool received = false;
                foreach (Component c in target != null ? target.m_Components.ToArray() : new Component[0])
                {
                    if (c is MonoBehaviour && !c.m_Destroyed && Engine.Send(c, message[1], message[2])) received = true;
                }
                if (!received) Debug.LogError("UnitySendMessage: no " + message[1] + " on object " + message[0]);
            }
        }

        internal static void ClearMessages() { messages.Clear(); }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string InClassName) : base(InClassName) { }
    }

    // Java would call its subclass's methods by name; nothing here calls them.
    public class AndroidJavaProxy
    {
        public AndroidJavaProxy(string InJavaInterface) { }
    }
}
