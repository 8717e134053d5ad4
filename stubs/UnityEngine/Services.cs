// Stand-in for the Unity engine's platform services: Social with its social platform, Analytics,
// and the Android Java bridge as the share sheet uses it.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.SocialPlatforms;

namespace UnityEngine.SocialPlatforms
{
    public interface ILocalUser
    {
        bool authenticated { get; }
        void Authenticate(Action<bool> callback);
    }

    public interface ISocialPlatform
    {
        ILocalUser localUser { get; }
        void ReportProgress(string achievementID, double progress, Action<bool> callback);
        void ReportScore(long score, string board, Action<bool> callback);
    }
}

namespace UnityEngine
{
    public static class Social
    {
        /// <summary>
        /// Null unless set, so the calls below throw until a platform is assigned, whereas Unity
        /// supplies a default platform.
        /// </summary>
        public static ISocialPlatform Active { get; set; }
        public static ILocalUser localUser { get { return Active.localUser; } }
        public static void ReportProgress(string achievementID, double progress, Action<bool> callback) { Active.ReportProgress(achievementID, progress, callback); }
        public static void ReportScore(long score, string board, Action<bool> callback) { Active.ReportScore(score, board, callback); }
    }

    public class AndroidJavaObject
    {
        protected readonly string className;
        readonly object value;
        readonly List<string> extras = new List<string>();
        internal string action;

        public AndroidJavaObject(string className, params object[] args)
        {
            this.className = className;
            value = args.FirstOrDefault();
        }

        /// <summary>
        /// No Java is reached: only setAction and putExtra are recorded, every call returns this
        /// object, and startActivity just prints the share sheet.
        /// </summary>
        public T Call<T>(string methodName, params object[] args)
        {
            if (methodName == "setAction") action = (string)args[0];
            if (methodName == "putExtra") extras.Add(args[0] + ": " + args[1]);
            return (T)(object)this;
        }

        public void Call(string methodName, params object[] args)
        {
            if (methodName != "startActivity") return;
            var chooser = (AndroidJavaObject)args[0];
            var intent = (AndroidJavaObject)chooser.value;
            Console.WriteLine("[phone] share sheet \"" + chooser.action + "\": " + intent.action);
            foreach (string extra in intent.extras) Console.WriteLine("[phone]   " + extra);
        }

        public override string ToString() { return value == null ? className : value.ToString(); }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className) { }

        public T GetStatic<T>(string fieldName)
        {
            int split = fieldName.IndexOf('_');
            if (typeof(T) == typeof(string)) return (T)(object)("android.intent." + fieldName.Substring(0, split).ToLowerInvariant() + "." + fieldName.Substring(split + 1));
            return (T)(object)new AndroidJavaObject(className + "." + fieldName);
        }

        public T CallStatic<T>(string methodName, params object[] args)
        {
            var result = new AndroidJavaObject(className, args[0]);
            if (methodName == "createChooser") result.action = (string)args[1];
            return (T)(object)result;
        }
    }
}

namespace UnityEngine.Analytics
{
    public static class Analytics
    {
        public static void CustomEvent(string customEventName, IDictionary<string, object> eventData)
        {
            Console.WriteLine("[analytics] " + customEventName + ": " + string.Join(", ", eventData.Select(p => p.Key + "=" + p.Value)));
        }
    }
}
