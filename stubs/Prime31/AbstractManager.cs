// Prime31 stand-in: the base of the plugins' managers, the objects native code sends its callbacks to.
using UnityEngine;

namespace Prime31
{
	public class AbstractManager : MonoBehaviour
	{
		private static GameObject managerObject;

		// Puts one manager of the type on the shared plugins' object, unless one is already in the scene.
		public static void initialize(System.Type type)
		{
			if (FindObjectOfType(type) != null)
			{
				return;
			}
			if (managerObject == null)
			{
				managerObject = new GameObject("prime[31]");
				DontDestroyOnLoad(managerObject);
			}
			if (managerObject.GetComponent(type) == null)
			{
				managerObject.AddComponent(type);
			}
		}
	}
}
