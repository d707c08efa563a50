using UnityEngine;

/// <summary>
/// The theme's background effects, kept in view by following the level.
/// </summary>
public class BackgroundEffectsSpawner : MonoBehaviour
{
	public void Initialize(Game game)
	{
		foreach (ParticleSystem effect in GetComponentsInChildren<ParticleSystem>())
		{
			effect.Play();
		}
	}

	public void SetPosition(float x, float y)
	{
		this.transform.position = new Vector3(x, y, this.transform.position.z);
	}
}
