using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ParticleEffectsDatabase : ScriptableObject
{
	[Serializable]
	public class Effect
	{
		public ParticleSystem Play(Vector3 position, bool autoDespawn) { throw new NotImplementedException(); }
		public void Despawn(ParticleSystem instance, float delay) { throw new NotImplementedException(); }
	}

	public Effect enemiesPuff;
	public Effect shockwave;
	public Effect superSkateSpeedField;

	public void Initialize(PrefabCache prefabCache) { throw new NotImplementedException(); }
}
