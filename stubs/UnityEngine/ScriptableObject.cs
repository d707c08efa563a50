// Part of the Unity engine stand-in.
using System;
using System.Reflection;

namespace UnityEngine
{
	[Serializable]
	public class ScriptableObject : Object
	{
		public ScriptableObject()
		{
		}

		public static T CreateInstance<T>() where T : ScriptableObject
		{
			return (T)ScriptableObject.CreateInstance(typeof(T));
		}

		// As in Unity, a new instance gets Awake and then OnEnable.
		public static ScriptableObject CreateInstance(Type type)
		{
			ScriptableObject instance = (ScriptableObject)Activator.CreateInstance(type, true);
			SendCreationMessage(instance, "Awake");
			SendCreationMessage(instance, "OnEnable");
			return instance;
		}

		private static void SendCreationMessage(ScriptableObject instance, string methodName)
		{
			for (Type t = instance.GetType(); t != null && t != typeof(ScriptableObject); t = t.BaseType)
			{
				MethodInfo method = t.GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
				if (method != null)
				{
					try
					{
						method.Invoke(instance, null);
					}
					catch (TargetInvocationException e)
					{
						Debug.LogException(e.InnerException);
					}
					return;
				}
			}
		}
	}
}
