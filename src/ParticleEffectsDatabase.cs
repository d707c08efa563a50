using System;
using UnityEngine;

/// <summary>
/// The game's particle effects, read from Resources/ParticleEffectsDatabase. Their art is missing,
/// so each plays as a blank particle system.
/// </summary>
public class ParticleEffectsDatabase : ScriptableObject
{
	[Serializable]
	public class Effect
	{
		public float lifetime = 2f;

		public ParticleSystem Play(Vector3 position, bool autoDespawn)
		{
			GameObject go = new GameObject("Effect", typeof(ParticleSystem));
			go.transform.position = position;
			ParticleSystem instance = go.GetComponent<ParticleSystem>();
			instance.Play();
			if (autoDespawn)
			{
				this.Despawn(instance, this.lifetime);
			}
			return instance;
		}

		public void Despawn(ParticleSystem instance, float delay)
		{
			UnityEngine.Object.Destroy(instance.gameObject, delay);
		}
	}

	public Effect enemiesPuff;
	public Effect shockwave;
	public Effect superSkateSpeedField;

	public void Initialize(PrefabCache prefabCache)
	{
	}
}
