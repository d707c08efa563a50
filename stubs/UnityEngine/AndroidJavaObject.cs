// Unity engine stand-in: an Android plugin object, answering as a plugin with nothing attached.
namespace UnityEngine
{
	public class AndroidJavaObject
	{
		public AndroidJavaObject(string className, params object[] args)
		{
		}

		public void Call(string methodName, params object[] args)
		{
		}

		public ReturnType Call<ReturnType>(string methodName, params object[] args)
		{
			if (typeof(ReturnType) == typeof(string))
			{
				return (ReturnType)(object)"";
			}
			return default(ReturnType);
		}
	}
}
