// Unity engine stand-in: axis-aligned box colliders, trigger messages and CharacterController.Move with its hits.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Collider : Component
	{
		public bool enabled = true;
		public bool isTrigger;

		/// <summary>
		/// A plain Collider gives a zero-size box at its position here; in Unity, bounds is the
		/// world box around the collider's shape.
		/// </summary>
		public virtual Bounds bounds
		{
			get { return new Bounds(this.transform.position, Vector3.zero); }
		}

		// The world box of a local box given by its centre and size.
		protected Bounds WorldBox(Vector3 center, Vector3 size)
		{
			Vector3 half = size * 0.5f;
			Bounds b = new Bounds(this.transform.TransformPoint(center), Vector3.zero);
			for (int i = 0; i < 8; i++)
			{
				Vector3 corner = new Vector3((i & 1) == 0 ? -half.x : half.x, (i & 2) == 0 ? -half.y : half.y, (i & 4) == 0 ? -half.z : half.z);
				b.Encapsulate(this.transform.TransformPoint(center + corner));
			}
			return b;
		}
	}

	public class BoxCollider : Collider
	{
		public Vector3 center = Vector3.zero;
		public Vector3 size = Vector3.one;

		public override Bounds bounds
		{
			get { return this.WorldBox(this.center, this.size); }
		}
	}

	[Flags]
	public enum CollisionFlags
	{
		None = 0,
		Sides = 1,
		Above = 2,
		Below = 4,
	}

	public class ControllerColliderHit
	{
		public CharacterController controller { get; internal set; }
		public Collider collider { get; internal set; }
		public Vector3 normal { get; internal set; }
	}

	public class CharacterController : Collider
	{
		public Vector3 center = Vector3.zero;
		public float height = 2f;
		public float radius = 0.5f;
		public float stepOffset = 0.3f;
		public float skinWidth = 0.01f;

		/// <summary>
		/// An upright box twice the radius wide stands in for the controller here; Unity's
		/// controller is a capsule.
		/// </summary>
		public override Bounds bounds
		{
			get { return this.WorldBox(this.center, new Vector3(this.radius * 2f, Mathf.Max(this.height, this.radius * 2f), this.radius * 2f)); }
		}

		// Moves along x, then y, then z, stopping at the first solid box on each axis; each box touched is reported.
		public CollisionFlags Move(Vector3 motion)
		{
			CollisionFlags flags = CollisionFlags.None;
			List<ControllerColliderHit> hits = new List<ControllerColliderHit>();
			List<Collider> solids = Physics.Solids(this);
			for (int axis = 0; axis < 3; axis++)
			{
				float delta = motion[axis];
				if (delta == 0f)
				{
					continue;
				}
				Bounds box = this.bounds;
				foreach (Collider other in solids)
				{
					Bounds ob = other.bounds;
					if (!Physics.Overlap(box, ob, axis) || Physics.Overlap(box, ob, -1))
					{
						continue;
					}
					float gap = delta > 0f ? ob.min[axis] - box.max[axis] : ob.max[axis] - box.min[axis];
					// Boxes out of reach or behind the motion do not stop it.
					if (delta > 0f ? gap >= delta || ob.max[axis] <= box.min[axis] : gap <= delta || ob.min[axis] >= box.max[axis])
					{
						continue;
					}
					// Only a move along x climbs here, lifting by the obstacle's height plus the
					// skin width; Unity steps along its capsule sweep and also applies a slope
					// limit, which this stub lacks.
					if (axis == 0 && ob.max.y - box.min.y <= this.stepOffset && delta != 0f)
					{
						Vector3 step = this.transform.position;
						step.y += ob.max.y - box.min.y + this.skinWidth;
						this.transform.position = step;
						box = this.bounds;
						continue;
					}
					delta = delta > 0f ? Mathf.Max(0f, gap - this.skinWidth) : Mathf.Min(0f, gap + this.skinWidth);
					Vector3 normal = Vector3.zero;
					normal[axis] = motion[axis] > 0f ? -1f : 1f;
					flags |= axis == 1 ? (motion.y < 0f ? CollisionFlags.Below : CollisionFlags.Above) : CollisionFlags.Sides;
					hits.Add(new ControllerColliderHit { controller = this, collider = other, normal = normal });
				}
				Vector3 p = this.transform.position;
				p[axis] += delta;
				this.transform.position = p;
			}
			foreach (ControllerColliderHit hit in hits)
			{
				this.gameObject.SendMessage("OnControllerColliderHit", hit, SendMessageOptions.DontRequireReceiver);
			}
			return flags;
		}
	}

	public static class Physics
	{
		private static readonly HashSet<KeyValuePair<Collider, Collider>> touching = new HashSet<KeyValuePair<Collider, Collider>>();
		private static readonly List<Collider> all = new List<Collider>();

		private static bool IsLive(Collider c)
		{
			return c.enabled && !c.destroyed && !c.gameObject.isAsset && c.gameObject.activeInHierarchy;
		}

		private static List<Collider> Live(IEnumerable<GameObject> objects)
		{
			all.Clear();
			foreach (GameObject go in objects)
			{
				if (!go.isAsset && go.activeInHierarchy)
				{
					foreach (Component c in go.components)
					{
						Collider collider = c as Collider;
						if (collider != null && IsLive(collider))
						{
							all.Add(collider);
						}
					}
				}
			}
			return all;
		}

		internal static List<Collider> Solids(CharacterController mover)
		{
			return Live(Engine.SceneObjects()).FindAll(c => c != mover && !c.isTrigger && !(c is CharacterController));
		}

		// Overlap of two boxes on one axis, or on all three when axis is -1.
		internal static bool Overlap(Bounds a, Bounds b, int axis)
		{
			for (int i = 0; i < 3; i++)
			{
				if ((axis == -1 || i != axis) && (a.max[i] <= b.min[i] || b.max[i] <= a.min[i]))
				{
					return false;
				}
			}
			return true;
		}

		// Sends OnTriggerEnter and OnTriggerExit between a character controller and the triggers it meets, and between triggers and controllers' boxes.
		internal static void Step(List<GameObject> objects)
		{
			List<Collider> live = Live(objects);
			HashSet<KeyValuePair<Collider, Collider>> now = new HashSet<KeyValuePair<Collider, Collider>>();
			foreach (Collider mover in live)
			{
				if (!(mover is CharacterController))
				{
					continue;
				}
				Bounds mb = mover.bounds;
				foreach (Collider other in live)
				{
					if (other != mover && (other.isTrigger || mover.isTrigger) && Overlap(mb, other.bounds, -1))
					{
						now.Add(new KeyValuePair<Collider, Collider>(mover, other));
					}
				}
			}
			foreach (KeyValuePair<Collider, Collider> pair in now)
			{
				if (!touching.Contains(pair))
				{
					Send(pair, "OnTriggerEnter");
				}
			}
			foreach (KeyValuePair<Collider, Collider> pair in touching)
			{
				if (!now.Contains(pair) && pair.Key != null && pair.Value != null)
				{
					Send(pair, "OnTriggerExit");
				}
			}
			touching.Clear();
			touching.UnionWith(now);
		}

		private static void Send(KeyValuePair<Collider, Collider> pair, string message)
		{
			if (pair.Value.gameObject != null)
			{
				pair.Value.gameObject.SendMessage(message, pair.Key, SendMessageOptions.DontRequireReceiver);
			}
			if (pair.Key.gameObject != null)
			{
				pair.Key.gameObject.SendMessage(message, pair.Value, SendMessageOptions.DontRequireReceiver);
			}
		}
	}
}
