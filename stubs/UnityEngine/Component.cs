// Unity engine stand-in: components, behaviours and scripts with their life cycle and coroutines.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Component : Object
	{
		private GameObject owner;

		public GameObject gameObject
		{
			get { return this.owner; }
			internal set { this.owner = value; }
		}

		public Transform transform
		{
			get { return this.owner.transform; }
		}

		public override string name
		{
			get { return this.owner != null ? this.owner.name : base.name; }
			set
			{
				if (this.owner != null)
				{
					this.owner.name = value;
				}
			}
		}

		public string tag
		{
			get { return this.owner.tag; }
			set { this.owner.tag = value; }
		}

		public Camera camera
		{
			get { return this.owner.GetComponent<Camera>(); }
		}

		public Collider collider
		{
			get { return this.owner.GetComponent<Collider>(); }
		}

		public Renderer renderer
		{
			get { return this.owner.GetComponent<Renderer>(); }
		}

		public T GetComponent<T>()
		{
			return this.owner.GetComponent<T>();
		}

		public Component GetComponent(Type type)
		{
			return this.owner.GetComponent(type);
		}

		public T[] GetComponents<T>()
		{
			return this.owner.GetComponents<T>();
		}

		public T GetComponentInChildren<T>()
		{
			return this.owner.GetComponentInChildren<T>();
		}

		public T[] GetComponentsInChildren<T>()
		{
			return this.owner.GetComponentsInChildren<T>(false);
		}

		public T[] GetComponentsInChildren<T>(bool includeInactive)
		{
			return this.owner.GetComponentsInChildren<T>(includeInactive);
		}

		public T GetComponentInParent<T>()
		{
			return this.owner.GetComponentInParent<T>();
		}

		public void SendMessage(string methodName)
		{
			this.owner.SendMessage(methodName);
		}

		public void SendMessage(string methodName, object value)
		{
			this.owner.SendMessage(methodName, value);
		}

		public void SendMessage(string methodName, object value, SendMessageOptions options)
		{
			this.owner.SendMessage(methodName, value, options);
		}

		public void BroadcastMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
		{
			this.owner.BroadcastMessage(methodName, value, options);
		}

		public bool CompareTag(string tag)
		{
			return this.owner.CompareTag(tag);
		}
	}

	public class Behaviour : Component
	{
		private bool enabledValue = true;

		public bool enabled
		{
			get { return this.enabledValue; }
			set
			{
				if (this.enabledValue == value)
				{
					return;
				}
				this.enabledValue = value;
				Engine.EnabledChanged(this);
			}
		}

		public bool isActiveAndEnabled
		{
			get { return this.enabledValue && this.gameObject != null && this.gameObject.activeInHierarchy; }
		}
	}

	public sealed class Coroutine
	{
		internal bool done;
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool awakened;
		internal bool started;
		internal bool enableCalled;
		internal readonly List<Engine.Routine> routines = new List<Engine.Routine>();

		public bool useGUILayout { get; set; }

		public Coroutine StartCoroutine(IEnumerator routine)
		{
			return Engine.StartCoroutine(this, routine);
		}

		public void StopCoroutine(IEnumerator routine)
		{
			this.routines.RemoveAll(r => r.Root == routine);
		}

		public void StopAllCoroutines()
		{
			this.routines.Clear();
		}

		public void Invoke(string methodName, float time)
		{
			this.StartCoroutine(this.InvokeLater(methodName, time));
		}

		private IEnumerator InvokeLater(string methodName, float time)
		{
			yield return new WaitForSeconds(time);
			this.SendMessage(methodName, null, SendMessageOptions.DontRequireReceiver);
		}

		public static void print(object message)
		{
			Debug.Log(message);
		}
	}

	public class WaitForSeconds
	{
		internal float seconds;

		public WaitForSeconds(float seconds)
		{
			this.seconds = seconds;
		}
	}

	public class WaitForEndOfFrame
	{
	}

	public class AsyncOperation
	{
		public bool isDone
		{
			get { return true; }
		}

		public float progress
		{
			get { return 1f; }
		}
	}
}
