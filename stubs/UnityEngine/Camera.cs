// Unity engine stand-in: cameras hold their settings and project points between world, viewport and screen; they render nothing.
namespace UnityEngine
{
	public class Camera : Behaviour
	{
		public float fieldOfView = 60f;
		public bool orthographic;
		public float orthographicSize = 5f;
		public float nearClipPlane = 0.3f;
		public float farClipPlane = 1000f;
		public float depth;
		public int cullingMask = -1;
		public CameraClearFlags clearFlags = CameraClearFlags.Skybox;
		public Color backgroundColor = Color.black;
		public Rect rect = new Rect(0f, 0f, 1f, 1f);
		public RenderTexture targetTexture;

		private float aspectValue;

		// The screen's shape unless a script sets it, as Unity's aspect is.
		public float aspect
		{
			get { return this.aspectValue > 0f ? this.aspectValue : (Screen.width * this.rect.width) / (Screen.height * this.rect.height); }
			set { this.aspectValue = value; }
		}

		public void CopyFrom(Camera other)
		{
			this.fieldOfView = other.fieldOfView;
			this.orthographic = other.orthographic;
			this.orthographicSize = other.orthographicSize;
			this.nearClipPlane = other.nearClipPlane;
			this.farClipPlane = other.farClipPlane;
			this.depth = other.depth;
			this.cullingMask = other.cullingMask;
			this.clearFlags = other.clearFlags;
			this.backgroundColor = other.backgroundColor;
			this.rect = other.rect;
			this.targetTexture = other.targetTexture;
			this.transform.position = other.transform.position;
			this.transform.rotation = other.transform.rotation;
		}

		/// <summary>
		/// Renders nothing in this stub; Unity renders the camera with the replacement shader.
		/// </summary>
		public void RenderWithShader(Shader shader, string replacementTag)
		{
		}

		// Half the height and width of the view at the given distance in front of the camera.
		private Vector2 HalfExtents(float distance)
		{
			float halfHeight = this.orthographic ? this.orthographicSize : Mathf.Tan(this.fieldOfView * 0.5f * Mathf.Deg2Rad) * distance;
			return new Vector2(halfHeight * this.aspect, halfHeight);
		}

		public Vector3 WorldToViewportPoint(Vector3 position)
		{
			Vector3 p = Quaternion.Inverse(this.transform.rotation) * (position - this.transform.position);
			Vector2 half = this.HalfExtents(p.z);
			return new Vector3((p.x / half.x + 1f) * 0.5f, (p.y / half.y + 1f) * 0.5f, p.z);
		}

		public Vector3 ViewportToWorldPoint(Vector3 position)
		{
			Vector2 half = this.HalfExtents(position.z);
			Vector3 p = new Vector3((position.x * 2f - 1f) * half.x, (position.y * 2f - 1f) * half.y, position.z);
			return this.transform.position + this.transform.rotation * p;
		}

		public Vector3 WorldToScreenPoint(Vector3 position)
		{
			Vector3 v = this.WorldToViewportPoint(position);
			return new Vector3((this.rect.x + v.x * this.rect.width) * Screen.width, (this.rect.y + v.y * this.rect.height) * Screen.height, v.z);
		}

		public Vector3 ScreenToViewportPoint(Vector3 position)
		{
			return new Vector3((position.x / Screen.width - this.rect.x) / this.rect.width, (position.y / Screen.height - this.rect.y) / this.rect.height, position.z);
		}

		public Vector3 ScreenToWorldPoint(Vector3 position)
		{
			return this.ViewportToWorldPoint(this.ScreenToViewportPoint(position));
		}

		public Ray ScreenPointToRay(Vector3 position)
		{
			Vector3 v = this.ScreenToViewportPoint(position);
			Vector3 near = this.ViewportToWorldPoint(new Vector3(v.x, v.y, this.nearClipPlane));
			Vector3 far = this.ViewportToWorldPoint(new Vector3(v.x, v.y, this.farClipPlane));
			return new Ray(near, (far - near).normalized);
		}
	}
}
