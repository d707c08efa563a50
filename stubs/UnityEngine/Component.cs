// Unity engine stand-in: components, behaviours and scripts with their life cycle and coroutines.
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

		public Camera camera
		{
			get { return this.owner.GetComponent<Camera>(); }
		}

		public T GetComponent<T>()
		{
			return this.owner.GetComponent<T>();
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

		public void SendMessage(string methodName)
		{
			this.owner.SendMessage(methodName);
		}

		public void SendMessage(string methodName, object value)
		{
			this.owner.SendMessage(methodName, value);
		}

		public void BroadcastMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
		{
			this.owner.BroadcastMessage(methodName, value, options);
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
	}

	/// <summary>
	/// Unlike Unity's MonoBehaviour, this stub declares no StartCoroutine or Invoke; the Engine
	/// keeps coroutines in routines.
	/// </summary>
	public class MonoBehaviour : Behaviour
	{
		internal bool awakened;
		internal bool started;
		internal bool enableCalled;
		internal readonly List<Engine.Routine> routines = new List<Engine.Routine>();
	}

	/// <summary>
	/// This class is empty here; Unity's AsyncOperation reports isDone and progress.
	/// </summary>
	public class AsyncOperation
	{
	}
}
