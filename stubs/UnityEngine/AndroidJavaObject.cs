// Unity engine stand-in: an Android plugin object. The stand-in of its Java class (the class in stubs named by the last part of the Java name) answers its calls; with none, it answers as a plugin with nothing attached.
using System;
using System.Reflection;

namespace UnityEngine
{
	public class AndroidJavaObject
	{
		private readonly object plugin;

		public AndroidJavaObject(string className, params object[] args)
		{
			Type type = typeof(AndroidJavaObject).Assembly.GetType(className.Substring(className.LastIndexOf('.') + 1));
			this.plugin = type == null ? null : Activator.CreateInstance(type, args);
		}

		public void Call(string methodName, params object[] args)
		{
			this.Call<object>(methodName, args);
		}

		public ReturnType Call<ReturnType>(string methodName, params object[] args)
		{
			MethodInfo method = this.plugin == null ? null : this.plugin.GetType().GetMethod(methodName);
			object result = method == null ? null : method.Invoke(this.plugin, args);
			if (result == null && typeof(ReturnType) == typeof(string))
			{
				return (ReturnType)(object)"";
			}
			return result == null ? default(ReturnType) : (ReturnType)result;
		}

		// A plugin's way back to the scripts, Unity's UnitySendMessage: a message with one string to a named object.
		internal static void UnitySendMessage(string objectName, string methodName, string message)
		{
			GameObject target = GameObject.Find(objectName);
			if (target != null)
			{
				target.SendMessage(methodName, message, SendMessageOptions.DontRequireReceiver);
			}
		}
	}
}
