// Stand-in for the device's native side (not Android): the publisher's native plugin. Classes
// keep their static fields, a class answers "getInstance" with its one instance, calls on an
// instance are recorded in EngineHost.nativeCalls, and AndroidJavaProxy.Invoke calls the proxy's
// C# method of that name, as the native side does when a button is tapped or a page redirects.
using System.Collections.Generic;

namespace UnityEngine
{
	public class AndroidJavaObject
	{
		public readonly string className;

		public AndroidJavaObject(string className) { this.className = className; }

		public void Call(string methodName, params object[] args)
		{
			EngineHost.nativeCalls.Add(new KeyValuePair<string, object[]>(methodName, args));
		}
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		static readonly Dictionary<string, Dictionary<string, object>> statics = new Dictionary<string, Dictionary<string, object>>
		{
			{ "com.unity3d.player.UnityPlayer", new Dictionary<string, object> { { "currentActivity", new AndroidJavaObject("android.app.Activity") } } }
		};

		public AndroidJavaClass(string className) : base(className)
		{
			if (!statics.ContainsKey(className)) statics[className] = new Dictionary<string, object>();
		}

		public void SetStatic(string fieldName, object value) { statics[className][fieldName] = value; }

		public T GetStatic<T>(string fieldName)
		{
			object value;
			return statics[className].TryGetValue(fieldName, out value) ? (T)value : default(T);
		}

		/// <summary>"getInstance" answers the class's one instance.</summary>
		public T CallStatic<T>(string methodName, params object[] args)
		{
			object instance;
			if (!statics[className].TryGetValue("instance", out instance))
				statics[className]["instance"] = instance = new AndroidJavaObject(className);
			return (T)instance;
		}
	}

	public class AndroidJavaProxy
	{
		public AndroidJavaProxy(string javaInterface) { }

		public virtual object Invoke(string methodName, object[] args)
		{
			return EngineHost.FindMethod(GetType(), methodName).Invoke(this, args);
		}
	}
}
