using System;
using System.Collections;
using UnityEngine;

namespace Fibers.Animations
{
	/// <summary>
	/// The clock of FiberAnimations: game time, each frame's Time.deltaTime clamped to
	/// FiberAnimations.MaxDeltaTime.
	/// </summary>
	internal static class Tween
	{
		/// <summary>
		/// Calls apply, if given, with the normalized time once a frame: 0 on the first step, 1 on
		/// the last, which ends the tween in the frame its duration is reached.
		/// </summary>
		public static IEnumerator Run(float duration, Action<float> apply)
		{
			for (float time = 0f; time < duration; time += Mathf.Min(Time.deltaTime, FiberAnimations.MaxDeltaTime))
			{
				if (apply != null)
				{
					apply(time / duration);
				}
				yield return null;
			}
			if (apply != null)
			{
				apply(1f);
			}
		}
	}
}
