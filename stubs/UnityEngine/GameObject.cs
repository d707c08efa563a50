// Unity engine stand-in: game objects, their components, activation and messages.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		private bool activeSelfValue = true;
		// A prefab held by Resources: never awakened, updated or found in the scene.
		internal bool isAsset;

		/// <summary>
		/// Any int is kept here; Unity accepts only layers 0 to 31 and logs an error for others.
		/// </summary>
		public int layer;
		/// <summary>
		/// This is a plain field in this stub, so any string is accepted; Unity throws when a tag
		/// that is not defined is set.
		/// </summary>
		public string tag = "Untagged";

		public GameObject() : this("New Game Object")
		{
		}

		public GameObject(string name)
		{
			this.name = name;
			Transform t = new Transform();
			t.gameObject = this;
			this.components.Add(t);
			this.transform = t;
			Engine.Register(this);
		}

		public GameObject(string name, params Type[] componentTypes) : this(name)
		{
			foreach (Type type in componentTypes)
			{
				this.AddComponent(type);
			}
		}

		public Transform transform { get; private set; }

		public GameObject gameObject
		{
			get { return this; }
		}

		public bool activeSelf
		{
			get { return this.activeSelfValue; }
		}

		public bool activeInHierarchy
		{
			get
			{
				if (this.destroyed || !this.activeSelfValue)
				{
					return false;
				}
				Transform parent = this.transform.parent;
				return parent == null || parent.gameObject.activeInHierarchy;
			}
		}

		public bool active
		{
			get { return this.activeSelf; }
			set { this.SetActive(value); }
		}

		public Collider collider
		{
			get { return this.GetComponent<Collider>(); }
		}

		public Renderer renderer
		{
			get { return this.GetComponent<Renderer>(); }
		}

		public void SetActive(bool value)
		{
			if (this.activeSelfValue == value)
			{
				return;
			}
			bool before = this.activeInHierarchy;
			this.activeSelfValue = value;
			Engine.HierarchyActivationChanged(this, before);
		}

		public void SetActiveRecursively(bool value)
		{
			foreach (Transform child in this.transform)
			{
				child.gameObject.SetActiveRecursively(value);
			}
			this.SetActive(value);
		}

		public T AddComponent<T>() where T : Component
		{
			return (T)this.AddComponent(typeof(T));
		}

		public Component AddComponent(Type type)
		{
			foreach (RequireComponent require in type.GetCustomAttributes(typeof(RequireComponent), true))
			{
				foreach (Type required in new Type[] { require.m_Type0, require.m_Type1 })
				{
					if (required != null && this.GetComponent(required) == null)
					{
						this.AddComponent(required);
					}
				}
			}
			Component component = (Component)Activator.CreateInstance(type, true);
			component.gameObject = this;
			this.components.Add(component);
			Engine.ComponentAdded(component);
			return component;
		}

		public T GetComponent<T>()
		{
			return (T)(object)this.GetComponent(typeof(T));
		}

		public Component GetComponent(Type type)
		{
			foreach (Component c in this.components)
			{
				if (type.IsInstanceOfType(c) && !c.destroyed)
				{
					return c;
				}
			}
			return null;
		}

		public T[] GetComponents<T>()
		{
			List<T> result = new List<T>();
			foreach (Component c in this.components)
			{
				if (c is T && !c.destroyed)
				{
					result.Add((T)(object)c);
				}
			}
			return result.ToArray();
		}

		public T GetComponentInChildren<T>()
		{
			T[] all = this.GetComponentsInChildren<T>(false);
			return all.Length > 0 ? all[0] : default(T);
		}

		public T[] GetComponentsInChildren<T>()
		{
			return this.GetComponentsInChildren<T>(false);
		}

		public T[] GetComponentsInChildren<T>(bool includeInactive)
		{
			List<T> result = new List<T>();
			this.CollectInChildren(result, includeInactive);
			return result.ToArray();
		}

		private void CollectInChildren<T>(List<T> result, bool includeInactive)
		{
			if (!includeInactive && !this.activeInHierarchy)
			{
				return;
			}
			result.AddRange(this.GetComponents<T>());
			foreach (Transform child in this.transform)
			{
				child.gameObject.CollectInChildren(result, includeInactive);
			}
		}

		public void SendMessage(string methodName)
		{
			this.SendMessage(methodName, null, SendMessageOptions.RequireReceiver);
		}

		public void SendMessage(string methodName, object value)
		{
			this.SendMessage(methodName, value, SendMessageOptions.RequireReceiver);
		}

		public void SendMessage(string methodName, SendMessageOptions options)
		{
			this.SendMessage(methodName, null, options);
		}

		public void SendMessage(string methodName, object value, SendMessageOptions options)
		{
			if (!this.Receive(methodName, value) && options == SendMessageOptions.RequireReceiver)
			{
				Debug.LogError("SendMessage " + methodName + " has no receiver!");
			}
		}

		public void BroadcastMessage(string methodName, SendMessageOptions options)
		{
			this.BroadcastMessage(methodName, null, options);
		}

		public void BroadcastMessage(string methodName, object value, SendMessageOptions options)
		{
			if (!this.Broadcast(methodName, value) && options == SendMessageOptions.RequireReceiver)
			{
				Debug.LogError("BroadcastMessage " + methodName + " has no receiver!");
			}
		}

		private bool Broadcast(string methodName, object value)
		{
			if (!this.activeInHierarchy)
			{
				return false;
			}
			bool received = this.Receive(methodName, value);
			foreach (Transform child in this.transform)
			{
				received |= child.gameObject.Broadcast(methodName, value);
			}
			return received;
		}

		internal bool Receive(string methodName, object value)
		{
			bool received = false;
			foreach (Component c in this.components.ToArray())
			{
				if (!(c is MonoBehaviour) || c.destroyed)
				{
					continue;
				}
				MethodInfo method = FindMessageMethod(c.GetType(), methodName, value);
				if (method == null)
				{
					continue;
				}
				received = true;
				Engine.Invoke(c, method, method.GetParameters().Length == 0 ? null : new object[] { value });
			}
			return received;
		}

		internal static MethodInfo FindMessageMethod(Type type, string methodName, object value)
		{
			for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
			{
				foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (m.Name != methodName)
					{
						continue;
					}
					ParameterInfo[] p = m.GetParameters();
					if (p.Length == 0 || (p.Length == 1 && (value == null ? !p[0].ParameterType.IsValueType : p[0].ParameterType.IsInstanceOfType(value))))
					{
						return m;
					}
				}
			}
			return null;
		}

		/// <summary>
		/// Every primitive here gets an empty Mesh and a BoxCollider; Unity gives each type its own
		/// mesh and a matching collider, such as a SphereCollider for a sphere.
		/// </summary>
		public static GameObject CreatePrimitive(PrimitiveType type)
		{
			GameObject go = new GameObject(type.ToString());
			go.AddComponent<MeshFilter>().mesh = new Mesh();
			go.AddComponent<MeshRenderer>();
			go.AddComponent<BoxCollider>();
			return go;
		}

		/// <summary>
		/// Only exact names are matched here; Unity also takes a path with slashes to reach a child
		/// in the hierarchy.
		/// </summary>
		public static GameObject Find(string name)
		{
			foreach (GameObject go in Engine.SceneObjects())
			{
				if (go.name == name)
				{
					return go;
				}
			}
			return null;
		}
	}
}
