// Part of the Unity engine stand-in.
using System.Collections.Generic;

namespace UnityEngine
{
	// Holds its shader, colour and textures by property name; nothing is drawn.
	public class Material : Object
	{
		// Replaced, never changed in place, so a copy of the material may share it.
		private Dictionary<string, Texture> textures = new Dictionary<string, Texture>();

		public Material()
		{
		}

		public Material(Material source)
		{
			this.name = source.name;
			this.shader = source.shader;
			this.color = source.color;
			this.textures = source.textures;
		}

		public Shader shader { get; set; }

		public Color color { get; set; } = Color.white;

		public Texture mainTexture
		{
			get { return this.GetTexture("_MainTex"); }
			set { this.SetTexture("_MainTex", value); }
		}

		public void SetTexture(string propertyName, Texture texture)
		{
			Dictionary<string, Texture> changed = new Dictionary<string, Texture>(this.textures);
			changed[propertyName] = texture;
			if (texture != this.GetTexture(propertyName))
			{
				Engine.Record("Material", (string.IsNullOrEmpty(this.name) ? "" : this.name + " ") + propertyName + " set to " + (texture != null ? texture.name : "none"));
			}
			this.textures = changed;
		}

		public Texture GetTexture(string propertyName)
		{
			Texture texture;
			this.textures.TryGetValue(propertyName, out texture);
			return texture;
		}
	}
}
