/*
 * Plays its ParticleSystem when spawned and stops it when despawned, using the component cached in
 * Awake.
 */
using UnityEngine;

public class SpawnedParticleEffect : GameElementTraits
{
    private ParticleSystem particles;

    public void Awake()
    {
        particles = GetComponent<ParticleSystem>();
    }

    public void OnSpawned()
    {
        particles.Play();
    }

    public void OnDespawned()
    {
        particles.Stop();
    }
}
