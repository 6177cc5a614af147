// Stand-in for Unity's Java bridge and the Java classes it reaches: with no JVM here, AndroidJavaClass and
// AndroidJavaObject call, by reflection, the C# classes of stubs/ whose full names are the Java names.
using System;
using System.Linq;
using System.Reflection;

namespace UnityEngine {
	public class AndroidJavaObject {
		private readonly Type type;
		private readonly object instance;

		internal AndroidJavaObject(Type type, object instance) {
			this.type = type;
			this.instance = instance;
		}

		public T Call<T>(string methodName, params object[] args) {
			return wrap<T>(invoke(BindingFlags.InvokeMethod | BindingFlags.Instance, methodName, args));
		}

		internal object invoke(BindingFlags flags, string name, object[] args) {
			object[] values = args.Select(arg => arg is AndroidJavaObject javaObject ? javaObject.instance : arg).ToArray();
			return type.InvokeMember(name, flags | BindingFlags.Public, null, instance, values);
		}

		/// <summary>
		/// A Java object comes back as an AndroidJavaObject around it, a string or a number as it is.
		/// </summary>
		internal static T wrap<T>(object value) {
			if (typeof(T) == typeof(AndroidJavaObject) && value != null) {
				return (T)(object)new AndroidJavaObject(value.GetType(), value);
			}
			return (T)value;
		}
	}

	public class AndroidJavaClass : AndroidJavaObject {
		public AndroidJavaClass(string className) : base(typeof(AndroidJavaClass).Assembly.GetType(className, true), null) {
		}

		public void CallStatic(string methodName, params object[] args) {
			invoke(BindingFlags.InvokeMethod | BindingFlags.Static, methodName, args);
		}

		public T CallStatic<T>(string methodName, params object[] args) {
			return wrap<T>(invoke(BindingFlags.InvokeMethod | BindingFlags.Static, methodName, args));
		}

		public T GetStatic<T>(string fieldName) {
			return wrap<T>(invoke(BindingFlags.GetField | BindingFlags.Static, fieldName, new object[0]));
		}
	}
}

namespace com.unity3d.player {
	public class UnityPlayer {
		public static android.content.Context currentActivity = new android.content.Context(new android.content.Context(null));
	}
}

namespace android.content {
	public class Context {
		private readonly Context applicationContext;

		public Context(Context applicationContext) {
			this.applicationContext = applicationContext;
		}

		/// <summary>
		/// The application's own context; the application answers with itself.
		/// </summary>
		public Context getApplicationContext() {
			return applicationContext ?? this;
		}
	}
}
