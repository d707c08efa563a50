using System;
using System.Collections.Generic;
using System.Runtime.ExceptionServices;
using UnityEngine;

namespace Fibers
{
	/// <summary>
	/// Steps the running fibers of the Update bucket once a frame, from a hidden object made on
	/// first use.
	/// </summary>
	internal class FiberUpdater : MonoBehaviour
	{
		private static FiberUpdater instance;

		private readonly List<Fiber> fibers = new List<Fiber>();

		public static void Add(Fiber fiber)
		{
			if (instance == null)
			{
				GameObject updaterObject = new GameObject("Fibers");
				updaterObject.hideFlags = HideFlags.HideAndDontSave;
				instance = updaterObject.AddComponent<FiberUpdater>();
			}
			if (!instance.fibers.Contains(fiber))
			{
				instance.fibers.Add(fiber);
			}
		}

		private void Update()
		{
			// A fiber already stepped this frame, by its starter, is not stepped twice, nor is one
			// added by a step. One fiber's exception does not hold up the others; the first is
			// rethrown after them.
			Exception error = null;
			int count = this.fibers.Count;
			for (int i = 0; i < count; i++)
			{
				Fiber fiber = this.fibers[i];
				if (fiber.SteppedFrame == Time.frameCount)
				{
					continue;
				}
				try
				{
					fiber.Step();
				}
				catch (Exception e)
				{
					if (error == null)
					{
						error = e;
					}
				}
			}
			this.fibers.RemoveAll(fiber => fiber.IsTerminated);
			if (error != null)
			{
				ExceptionDispatchInfo.Capture(error).Throw();
			}
		}
	}
}
