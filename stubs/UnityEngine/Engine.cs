// Unity engine stand-in: the player loop that the host steps one frame at a time, and the life cycle it drives.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public static class Engine
	{
		private static readonly List<GameObject> objects = new List<GameObject>();
		private static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
		private static readonly List<Object> pendingDestroy = new List<Object>();
		private static readonly Dictionary<(Type, string), MethodInfo> messageCache = new Dictionary<(Type, string), MethodInfo>();

		// While true, new game objects are assets (prefabs being built or cloned): they take no part in the loop.
		internal static bool buildingAssets;

		// Every exception a script threw; Unity logs them and goes on, and so does the loop.
		public static readonly List<Exception> Errors = new List<Exception>();

		internal class Routine
		{
			public readonly Stack<IEnumerator> Stack = new Stack<IEnumerator>();
			public Func<bool> WaitFor;
		}

		public static void Step()
		{
			WWW.AnswerPending();
			Time.Advance();
			MonoBehaviour[] live = behaviours.ToArray();
			foreach (MonoBehaviour mb in live)
			{
				if (!mb.started && IsLive(mb))
				{
					mb.started = true;
					Call(mb, "Start");
				}
			}
			Physics.Step(objects);
			foreach (MonoBehaviour mb in live)
			{
				if (mb.started && IsLive(mb))
				{
					Call(mb, "Update");
				}
			}
			foreach (MonoBehaviour mb in live)
			{
				if (mb.routines.Count > 0 && IsLive(mb))
				{
					foreach (Routine r in mb.routines.ToArray())
					{
						if ((r.WaitFor == null || r.WaitFor()) && !Advance(r))
						{
							mb.routines.Remove(r);
						}
					}
				}
			}
			foreach (MonoBehaviour mb in live)
			{
				if (mb.started && IsLive(mb))
				{
					Call(mb, "LateUpdate");
				}
			}
			Object[] dying = pendingDestroy.ToArray();
			pendingDestroy.Clear();
			foreach (Object o in dying)
			{
				DestroyNow(o);
			}
			Input.EndFrame();
		}

		// The host's part: builds the objects a scene holds, fills their unset references as an authored scene would, then wakes them.
		public static GameObject CreateSceneObject(Func<GameObject> build)
		{
			GameObject root;
			buildingAssets = true;
			try
			{
				root = build();
				Serialization.Fill(root);
			}
			finally
			{
				buildingAssets = false;
			}
			Materialize(root);
			return root;
		}

		// Sends a message to every live script, as Unity does with OnApplicationPause and OnApplicationQuit.
		public static void SendToAll(string methodName, object value)
		{
			foreach (MonoBehaviour mb in behaviours.ToArray())
			{
				if (IsLive(mb))
				{
					MethodInfo m = GameObject.FindMessageMethod(mb.GetType(), methodName, value);
					if (m != null)
					{
						Invoke(mb, m, m.GetParameters().Length == 0 ? null : new object[] { value });
					}
				}
			}
		}

		// Destroys every object and clears the loop's state, for a new start in the same process.
		public static void Reset()
		{
			foreach (GameObject go in objects.ToArray())
			{
				if (go.transform.parent == null)
				{
					DestroyNow(go);
				}
			}
			objects.Clear();
			behaviours.Clear();
			pendingDestroy.Clear();
			Errors.Clear();
			Time.Reset();
			Random.Reset();
			Input.Reset();
			Resources.Reset();
			Application.isQuitting = false;
		}

		internal static IEnumerable<GameObject> SceneObjects()
		{
			foreach (GameObject go in objects.ToArray())
			{
				if (!go.isAsset && go.activeInHierarchy)
				{
					yield return go;
				}
			}
		}

		private static bool IsLive(MonoBehaviour mb)
		{
			return !mb.destroyed && mb.enabled && !mb.gameObject.isAsset && mb.gameObject.activeInHierarchy;
		}

		internal static void Register(GameObject go)
		{
			go.isAsset = buildingAssets;
			objects.Add(go);
		}

		internal static void ComponentAdded(Component c)
		{
			MonoBehaviour mb = c as MonoBehaviour;
			if (mb == null)
			{
				return;
			}
			behaviours.Add(mb);
			if (!c.gameObject.isAsset && c.gameObject.activeInHierarchy)
			{
				Awake(mb);
				if (mb.enabled)
				{
					Enable(mb);
				}
			}
		}

		// Turns a built or cloned hierarchy into scene objects and wakes its scripts, as Instantiate does.
		internal static void Materialize(GameObject root)
		{
			SetAsset(root, false);
			if (root.activeInHierarchy)
			{
				Propagate(root, true);
			}
		}

		internal static void SetAsset(GameObject go, bool asset)
		{
			go.isAsset = asset;
			foreach (Transform child in go.transform.children)
			{
				SetAsset(child.gameObject, asset);
			}
		}

		internal static void HierarchyActivationChanged(GameObject go, bool wasActive)
		{
			if (go.isAsset || go.activeInHierarchy == wasActive)
			{
				return;
			}
			Propagate(go, !wasActive, true);
		}

		// An inactive child keeps its scripts as they are; the object switched itself is always reached, even as it turns off.
		private static void Propagate(GameObject go, bool active, bool switched = false)
		{
			if (!switched && !go.activeSelf)
			{
				return;
			}
			foreach (Component c in go.components.ToArray())
			{
				MonoBehaviour mb = c as MonoBehaviour;
				if (mb == null || mb.destroyed)
				{
					continue;
				}
				if (active)
				{
					Awake(mb);
					if (mb.enabled && go.activeInHierarchy)
					{
						Enable(mb);
					}
				}
				else
				{
					Disable(mb);
					mb.routines.Clear();
				}
			}
			foreach (Transform child in go.transform.children.ToArray())
			{
				Propagate(child.gameObject, active);
			}
		}

		internal static void EnabledChanged(Behaviour b)
		{
			if (b is AudioSource)
			{
				((AudioSource)b).EnabledChanged();
			}
			MonoBehaviour mb = b as MonoBehaviour;
			if (mb == null || mb.gameObject.isAsset || !mb.gameObject.activeInHierarchy)
			{
				return;
			}
			if (mb.enabled)
			{
				Awake(mb);
				Enable(mb);
			}
			else
			{
				Disable(mb);
			}
		}

		private static void Awake(MonoBehaviour mb)
		{
			if (!mb.awakened)
			{
				mb.awakened = true;
				Call(mb, "Awake");
			}
		}

		private static void Enable(MonoBehaviour mb)
		{
			if (!mb.enableCalled && !mb.destroyed)
			{
				mb.enableCalled = true;
				Call(mb, "OnEnable");
			}
		}

		private static void Disable(MonoBehaviour mb)
		{
			if (mb.enableCalled)
			{
				mb.enableCalled = false;
				Call(mb, "OnDisable");
			}
		}

		internal static void Destroy(Object obj, bool immediate)
		{
			if (obj == null)
			{
				return;
			}
			if (immediate)
			{
				DestroyNow(obj);
			}
			else if (!pendingDestroy.Contains(obj))
			{
				pendingDestroy.Add(obj);
			}
		}

		private static void DestroyNow(Object obj)
		{
			if (ReferenceEquals(obj, null) || obj.destroyed)
			{
				return;
			}
			GameObject go = obj as GameObject;
			if (go != null)
			{
				foreach (Transform child in go.transform.children.ToArray())
				{
					DestroyNow(child.gameObject);
				}
				for (int i = go.components.Count - 1; i >= 0; i--)
				{
					DestroyComponent(go.components[i]);
				}
				Transform parent = go.transform.parent;
				if (!ReferenceEquals(parent, null))
				{
					parent.children.Remove(go.transform);
				}
				go.destroyed = true;
				objects.Remove(go);
				return;
			}
			Component component = obj as Component;
			if (component != null && !(component is Transform))
			{
				DestroyComponent(component);
				component.gameObject.components.Remove(component);
				return;
			}
			obj.destroyed = true;
		}

		private static void DestroyComponent(Component c)
		{
			MonoBehaviour mb = c as MonoBehaviour;
			if (mb != null)
			{
				Disable(mb);
				if (mb.awakened)
				{
					Call(mb, "OnDestroy");
				}
				mb.routines.Clear();
				behaviours.Remove(mb);
			}
			c.destroyed = true;
		}

		private static void StartCoroutine(MonoBehaviour mb, IEnumerator routine)
		{
			Routine r = new Routine();
			r.Stack.Push(routine);
			if (Advance(r))
			{
				mb.routines.Add(r);
			}
		}

		// Runs a coroutine to its next yield; false when it has ended.
		private static bool Advance(Routine r)
		{
			r.WaitFor = null;
			while (r.Stack.Count > 0)
			{
				IEnumerator top = r.Stack.Peek();
				bool moved;
				try
				{
					moved = top.MoveNext();
				}
				catch (Exception e)
				{
					LogException(e);
					moved = false;
					r.Stack.Clear();
					break;
				}
				if (!moved)
				{
					r.Stack.Pop();
					continue;
				}
				object yielded = top.Current;
				if (yielded is IEnumerator)
				{
					r.Stack.Push((IEnumerator)yielded);
					continue;
				}
				if (yielded is WWW)
				{
					WWW www = (WWW)yielded;
					r.WaitFor = () => www.isDone;
				}
				return true;
			}
			return false;
		}

		private static void Call(MonoBehaviour mb, string methodName)
		{
			Type type = mb.GetType();
			MethodInfo method;
			if (!messageCache.TryGetValue((type, methodName), out method))
			{
				method = GameObject.FindMessageMethod(type, methodName, null);
				if (method != null && method.GetParameters().Length != 0)
				{
					method = null;
				}
				messageCache[(type, methodName)] = method;
			}
			if (method != null)
			{
				Invoke(mb, method, null);
			}
		}

		internal static void Invoke(object target, MethodInfo method, object[] args)
		{
			try
			{
				object result = method.Invoke(target, args);
				// A message method that returns IEnumerator runs as a coroutine, as Unity's Start may.
				if (result is IEnumerator && target is MonoBehaviour)
				{
					StartCoroutine((MonoBehaviour)target, (IEnumerator)result);
				}
			}
			catch (TargetInvocationException e)
			{
				LogException(e.InnerException);
			}
		}

		// The stand-ins' one way to show what they record: a line for each thing in the engine's log, after their product's name.
		public static void Record(string product, string what)
		{
			Debug.Log(product + ": " + what);
		}

		internal static void LogException(Exception e)
		{
			Errors.Add(e);
			Debug.LogException(e);
		}
	}
}
