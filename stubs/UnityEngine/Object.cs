// Unity engine stand-in: the base of every engine object, with Unity's null semantics for destroyed objects.
using System;

namespace UnityEngine
{
	public class Object
	{
		private static int nextInstanceId = 1;
		private readonly int instanceId;
		private string objectName = "";
		internal bool destroyed;

		public Object()
		{
			this.instanceId = nextInstanceId++;
		}

		public virtual string name
		{
			get { return this.objectName; }
			set { this.objectName = value; }
		}

		public HideFlags hideFlags { get; set; }

		public int GetInstanceID()
		{
			return this.instanceId;
		}

		public override string ToString()
		{
			return this.name + " (" + this.GetType().FullName + ")";
		}

		public override bool Equals(object other)
		{
			if (other == null)
			{
				return this.destroyed;
			}
			return ReferenceEquals(this, other);
		}

		public override int GetHashCode()
		{
			return this.instanceId;
		}

		private static bool IsNull(Object o)
		{
			return ReferenceEquals(o, null) || o.destroyed;
		}

		public static implicit operator bool(Object o)
		{
			return !IsNull(o);
		}

		public static bool operator ==(Object a, Object b)
		{
			bool aNull = IsNull(a);
			bool bNull = IsNull(b);
			if (aNull || bNull)
			{
				return aNull && bNull;
			}
			return ReferenceEquals(a, b);
		}

		public static bool operator !=(Object a, Object b)
		{
			return !(a == b);
		}

		public static Object Instantiate(Object original)
		{
			return Serialization.Clone(original);
		}

		public static T Instantiate<T>(T original) where T : Object
		{
			return (T)Serialization.Clone(original);
		}

		public static void Destroy(Object obj)
		{
			Engine.Destroy(obj, false);
		}

		/// <summary>
		/// The delay is ignored here, so this acts as Destroy(obj); Unity waits that many seconds
		/// first.
		/// </summary>
		public static void Destroy(Object obj, float delay)
		{
			Engine.Destroy(obj, false);
		}

		public static void DestroyImmediate(Object obj)
		{
			Engine.Destroy(obj, true);
		}

		/// <summary>
		/// An empty body here; in Unity this keeps the object alive across scene loads.
		/// </summary>
		public static void DontDestroyOnLoad(Object obj)
		{
		}

		public static T FindObjectOfType<T>() where T : Object
		{
			return (T)FindObjectOfType(typeof(T));
		}

		public static Object FindObjectOfType(Type type)
		{
			foreach (GameObject go in Engine.SceneObjects())
			{
				if (type == typeof(GameObject))
				{
					return go;
				}
				Component c = go.GetComponent(type);
				if (c != null)
				{
					return c;
				}
			}
			return null;
		}
	}
}
