using System.Collections;
using Fibers;
using UnityEngine;

/// <summary>
/// Enumerators for fibers to yield.
/// </summary>
public static class FiberHelper
{
	/// <summary>
	/// Waits the given game seconds, Time.deltaTime summed over the frames.
	/// </summary>
	public static IEnumerator Wait(float seconds)
	{
		for (float time = 0f; time < seconds; time += Time.deltaTime)
		{
			yield return null;
		}
	}

	/// <summary>
	/// Steps every enumerator once a frame, each on a fiber of its own, until all have ended. A
	/// compound that is terminated terminates the ones still running.
	/// </summary>
	public static IEnumerator Compound(params IEnumerator[] enumerators)
	{
		Fiber[] fibers = new Fiber[enumerators.Length];
		for (int i = 0; i < enumerators.Length; i++)
		{
			fibers[i] = new Fiber(enumerators[i], FiberBucket.Manual);
		}

		yield return new Fiber.OnExit(delegate
		{
			foreach (Fiber fiber in fibers)
			{
				fiber.Terminate();
			}
		});

		while (true)
		{
			bool running = false;
			foreach (Fiber fiber in fibers)
			{
				fiber.Step();
				running |= !fiber.IsTerminated;
			}
			if (!running)
			{
				yield break;
			}
			yield return null;
		}
	}
}
