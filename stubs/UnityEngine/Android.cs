// Stand-in for the Unity engine's Java bridge (UnityEngine: AndroidJavaObject, AndroidJavaClass,
// AndroidJavaProxy); plain, written from what src/ calls. No device is rebuilt: every call and field read is
// recorded in AndroidJavaObject.Calls ("<object>.<method>(<args>)") and logged as "[Android] ...";
// answers come from AndroidJavaObject.Answers, keyed by method or field name.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;

namespace UnityEngine
{
    public class AndroidJavaObject : IDisposable
    {
        public static readonly List<string> Calls = new List<string>();

        public static readonly Dictionary<string, object> Answers = new Dictionary<string, object>
        {
            ["isRewardedVideoReady"] = true,
            ["isInterstitialReady"] = true,
        };

        private static readonly List<string[]> messages = new List<string[]>();
        private readonly string javaName;

        public AndroidJavaObject(string InClassName, params object[] InArgs) { javaName = InClassName; }

        public void Call(string InMethod, params object[] InArgs) { Call<object>(InMethod, InArgs); }

        public T Call<T>(string InMethod, params object[] InArgs)
        {
            string call = Record(InMethod, InArgs);
            // The native side answers a shown rewarded video with its reward notice.
            if (InMethod == "showRewardVideo") UnitySendMessage("ADManager", "onWordRewardedVideoAdRewarded", "reward");
            return Answer<T>(InMethod, call, default(T));
        }

        public void CallStatic(string InMethod, params object[] InArgs) { Call<object>(InMethod, InArgs); }

        public T CallStatic<T>(string InMethod, params object[] InArgs) { return Call<T>(InMethod, InArgs); }

        // A string field nobody answered reads as its own name (e.g. Intent.ACTION_SENDTO).
        public T GetStatic<T>(string InField)
        {
            string call = Record(InField, null);
            return Answer<T>(InField, call, typeof(T) == typeof(string) ? (T)(object)InField : default(T));
        }

        public void SetStatic<T>(string InField, T InValue) { Record(InField, new object[] { InValue }); }

        public void Dispose() { }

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
            if (!Answers.TryGetValue(InKey, out value))
            {
                return typeof(T) == typeof(AndroidJavaObject) ? (T)(object)new AndroidJavaObject(InCall) : InDefault;
            }
            if (value == null || value is T) return (T)value;
            return (T)Convert.ChangeType(value, typeof(T), CultureInfo.InvariantCulture);
        }

        // Unity's UnitySendMessage from native code: delivered at the start of the next frame.
        public static void UnitySendMessage(string InObject, string InMethod, string InArg)
        {
            lock (messages) messages.Add(new[] { InObject, InMethod, InArg });
        }

        internal static void DeliverMessages()
        {
            string[][] due;
            lock (messages)
            {
                due = messages.ToArray();
                messages.Clear();
            }
            foreach (string[] message in due)
            {
                GameObject target = GameObject.Find(message[0]);
                if (target == null) Debug.LogWarning("UnitySendMessage: object " + message[0] + " not found");
                else target.SendMessage(message[1], message[2]);
            }
        }

        internal static void ClearMessages()
        {
            lock (messages) messages.Clear();
        }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string InClassName) : base(InClassName) { }
    }

    // Its subclass's methods are called by name, as Java calls the interface.
    public class AndroidJavaProxy
    {
        public readonly AndroidJavaClass javaInterface;

        public AndroidJavaProxy(string InJavaInterface) { javaInterface = new AndroidJavaClass(InJavaInterface); }

        public virtual AndroidJavaObject Invoke(string InMethodName, object[] InArgs)
        {
            MethodInfo method = GetType().GetMethod(InMethodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            if (method == null) throw new MissingMethodException(GetType().Name, InMethodName);
            return method.Invoke(this, InArgs) as AndroidJavaObject;
        }
    }
}
