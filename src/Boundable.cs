using UnityEngine;

/// <summary>
/// The element's box, in its own space.
/// </summary>
public class Boundable : MonoBehaviour
{
	public BoxCollider box;

	public Bounds Bounds
	{
		get { return new Bounds(this.box.center, this.box.size); }
	}
}
