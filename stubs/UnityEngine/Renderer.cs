// Part of the Unity engine stand-in.

namespace UnityEngine
{
	// Holds its material; nothing is drawn.
	public class Renderer : Component
	{
		private Material shared;
		private bool instanced;

		public bool enabled { get; set; } = true;

		public Material sharedMaterial
		{
			get { return this.shared; }
			set
			{
				this.shared = value;
				this.instanced = false;
			}
		}

		// As in Unity, the first read makes a copy of the shared material for this renderer alone.
		public Material material
		{
			get
			{
				if (!this.instanced && this.shared != null)
				{
					Material copy = new Material(this.shared);
					copy.name = this.shared.name + " (Instance)";
					this.shared = copy;
					this.instanced = true;
				}
				return this.shared;
			}
			set
			{
				this.shared = value;
				this.instanced = true;
			}
		}
	}
}
