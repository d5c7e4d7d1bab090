// Stand-in for Unity's UnityEngine.AndroidJavaObject and AndroidJavaClass (the engine is not available
// here): the device. Each call is recorded in Calls as "class.method(args)" and answered from Device,
// settings that the host and tests may change (e.g. AndroidJavaObject.Device["battery"] = 50).
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class AndroidJavaObject : IDisposable
    {
        public static readonly List<string> Calls = new List<string>();

        public static readonly Dictionary<string, object> Device = new Dictionary<string, object>
        {
            { "battery", 100 },                               // percent: getIntExtra("level") over "scale" 100
            { "language", "en" },                             // getLanguage
            { "pushId", string.Empty },                       // getPushId
            { "appList", string.Empty },                      // getAppList
            { "packageName", "com.examplegames.minebreaker" } // getPackageName
        };

        // The answer of each method by the Device key it reads.
        static readonly Dictionary<string, string> s_Answers = new Dictionary<string, string>
        {
            { "getLanguage", "language" },
            { "getPushId", "pushId" },
            { "getAppList", "appList" },
            { "getPackageName", "packageName" }
        };

        readonly string m_ClassName;

        public AndroidJavaObject(string className, params object[] args)
            : this(className)
        {
            Record("<init>", args);
        }

        // An object the device gave back, or a class: no constructor call.
        protected AndroidJavaObject(string className)
        {
            m_ClassName = className;
        }

        public void Call(string methodName, params object[] args)
        {
            Record(methodName, args);
        }

        public T Call<T>(string methodName, params object[] args)
        {
            Record(methodName, args);
            if (methodName == "getIntExtra" && args.Length > 0)
            {
                return Answer<T>((string)args[0] == "level" ? Device["battery"] : (string)args[0] == "scale" ? 100 : args[1]);
            }
            string key;
            return Answer<T>(s_Answers.TryGetValue(methodName, out key) ? Device[key] : null, methodName);
        }

        public void CallStatic(string methodName, params object[] args)
        {
            Record(methodName, args);
        }

        public T CallStatic<T>(string methodName, params object[] args)
        {
            Record(methodName, args);
            if (methodName == "currentTimeMillis")
            {
                return Answer<T>(DateTimeOffset.UtcNow.ToUnixTimeMilliseconds());
            }
            return Answer<T>(null, methodName);
        }

        public T GetStatic<T>(string fieldName)
        {
            Record(fieldName, null);
            return Answer<T>(null, fieldName);
        }

        public void Dispose()
        {
        }

        public override string ToString()
        {
            return m_ClassName;
        }

        void Record(string member, object[] args)
        {
            string list = args == null ? string.Empty : string.Join(", ", args.Select(a => a == null ? "null" : a.ToString()));
            Calls.Add(m_ClassName + "." + member + (args == null ? string.Empty : "(" + list + ")"));
        }

        // A value as T; an object result is a new AndroidJavaObject named after the member that gave it.
        static T Answer<T>(object value, string member = null)
        {
            if (typeof(T) == typeof(AndroidJavaObject))
            {
                return (T)(object)new AndroidJavaObject(member);
            }
            if (value == null)
            {
                return default(T);
            }
            return (T)Convert.ChangeType(value, typeof(T));
        }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className)
            : base(className)
        {
        }
    }
}
