// Unity engine stand-in: the transform hierarchy with local and world position, rotation and scale.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Transform : Component, IEnumerable
	{
		private Transform parentValue;
		internal readonly List<Transform> children = new List<Transform>();

		public Vector3 localPosition = Vector3.zero;
		public Quaternion localRotation = Quaternion.identity;
		public Vector3 localScale = Vector3.one;

		public Transform parent
		{
			get { return this.parentValue; }
			set { this.SetParent(value, true); }
		}

		public void SetParent(Transform newParent, bool worldPositionStays)
		{
			if (ReferenceEquals(newParent, this.parentValue))
			{
				return;
			}
			Vector3 worldPosition = this.position;
			Quaternion worldRotation = this.rotation;
			Vector3 worldScale = this.lossyScale;
			bool wasActive = this.gameObject.activeInHierarchy;
			if (!ReferenceEquals(this.parentValue, null))
			{
				this.parentValue.children.Remove(this);
			}
			this.parentValue = newParent;
			if (!ReferenceEquals(newParent, null))
			{
				newParent.children.Add(this);
			}
			if (worldPositionStays)
			{
				this.position = worldPosition;
				this.rotation = worldRotation;
				Vector3 parentScale = newParent == null ? Vector3.one : newParent.lossyScale;
				this.localScale = new Vector3(Divide(worldScale.x, parentScale.x), Divide(worldScale.y, parentScale.y), Divide(worldScale.z, parentScale.z));
			}
			Engine.HierarchyActivationChanged(this.gameObject, wasActive);
		}

		private static float Divide(float a, float b)
		{
			return b == 0f ? a : a / b;
		}

		public Vector3 position
		{
			get { return this.parentValue == null ? this.localPosition : this.parentValue.TransformPoint(this.localPosition); }
			set { this.localPosition = this.parentValue == null ? value : this.parentValue.InverseTransformPoint(value); }
		}

		public Quaternion rotation
		{
			get { return this.parentValue == null ? this.localRotation : this.parentValue.rotation * this.localRotation; }
			set { this.localRotation = this.parentValue == null ? value : Quaternion.Inverse(this.parentValue.rotation) * value; }
		}

		public Vector3 lossyScale
		{
			get { return this.parentValue == null ? this.localScale : Vector3.Scale(this.parentValue.lossyScale, this.localScale); }
		}

		public Vector3 TransformPoint(Vector3 point)
		{
			Vector3 local = this.localPosition + this.localRotation * Vector3.Scale(this.localScale, point);
			return this.parentValue == null ? local : this.parentValue.TransformPoint(local);
		}

		public Vector3 TransformPoint(float x, float y, float z)
		{
			return this.TransformPoint(new Vector3(x, y, z));
		}

		public Vector3 InverseTransformPoint(Vector3 point)
		{
			Vector3 p = this.parentValue == null ? point : this.parentValue.InverseTransformPoint(point);
			Vector3 unrotated = Quaternion.Inverse(this.localRotation) * (p - this.localPosition);
			return new Vector3(Divide(unrotated.x, this.localScale.x), Divide(unrotated.y, this.localScale.y), Divide(unrotated.z, this.localScale.z));
		}

		public void Rotate(Vector3 eulerAngles)
		{
			this.localRotation = this.localRotation * Quaternion.Euler(eulerAngles);
		}

		public void LookAt(Vector3 worldPosition)
		{
			Vector3 direction = worldPosition - this.position;
			if (direction != Vector3.zero)
			{
				this.rotation = Quaternion.LookRotation(direction);
			}
		}

		public int childCount
		{
			get { return this.children.Count; }
		}

		public Transform GetChild(int index)
		{
			// An out-of-range index throws ArgumentOutOfRangeException from the list in this stub,
			// where Unity throws UnityException.
			return this.children[index];
		}

		public Transform Find(string path)
		{
			Transform current = this;
			foreach (string part in path.Split('/'))
			{
				Transform next = null;
				foreach (Transform child in current.children)
				{
					if (child.name == part)
					{
						next = child;
						break;
					}
				}
				if (next == null)
				{
					return null;
				}
				current = next;
			}
			return current;
		}

		public IEnumerator GetEnumerator()
		{
			return this.children.ToArray().GetEnumerator();
		}
	}
}
