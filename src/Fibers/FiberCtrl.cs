using System.Collections;
using System.Collections.Generic;
using Fibers;

/// <summary>
/// Runs enumerators that nobody needs to stop on reused fibers of the Update bucket.
/// </summary>
public static class FiberCtrl
{
	public static readonly FiberPool Pool = new FiberPool();

	public class FiberPool
	{
		private readonly List<Fiber> fibers = new List<Fiber>();

		/// <summary>
		/// Starts the enumerator on an idle fiber. With stepImmediately its first step runs now,
		/// otherwise at the bucket's next update.
		/// </summary>
		public void Run(IEnumerator enumerator, bool stepImmediately = true)
		{
			Fiber fiber = this.fibers.Find(f => f.IsTerminated);
			if (fiber == null)
			{
				fiber = new Fiber(FiberBucket.Update);
				this.fibers.Add(fiber);
			}
			fiber.Start(enumerator);
			if (stepImmediately)
			{
				fiber.Step();
			}
		}
	}
}
