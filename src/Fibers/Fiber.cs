using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Fibers
{
	/// <summary>
	/// Runs an enumerator one frame per Step. A yielded enumerator runs to its end before the one
	/// that yielded it resumes, and its first step happens in the same Step as the yield. Besides
	/// null and enumerators, an enumerator may yield OnExit, Wait and Goto; anything else waits one
	/// frame.
	/// </summary>
	public class Fiber
	{
		private readonly FiberBucket bucket;

		private readonly Stack<Frame> frames = new Stack<Frame>();

		// Counts restarts and terminations, so a Step notices when its fiber was restarted under it.
		private int run;

		public Fiber() : this(FiberBucket.Update)
		{
		}

		public Fiber(FiberBucket bucket)
		{
			this.bucket = bucket;
		}

		public Fiber(IEnumerator enumerator, FiberBucket bucket) : this(bucket)
		{
			this.Start(enumerator);
		}

		public bool IsTerminated
		{
			get { return this.frames.Count == 0; }
		}

		/// <summary>
		/// The frame of the last Step, so the Update bucket steps a fiber at most once a frame.
		/// </summary>
		internal int SteppedFrame { get; private set; }

		/// <summary>
		/// Terminates what runs, then starts the enumerator without stepping it.
		/// </summary>
		public void Start(IEnumerator enumerator)
		{
			this.Terminate();
			this.Push(enumerator);
		}

		/// <summary>
		/// Runs the enumerator on top of what runs, which resumes when it ends.
		/// </summary>
		public void Push(IEnumerator enumerator)
		{
			if (enumerator == null)
			{
				return;
			}
			this.frames.Push(new Frame(enumerator));
			if (this.bucket == FiberBucket.Update)
			{
				FiberUpdater.Add(this);
			}
		}

		/// <summary>
		/// Advances one frame: runs until an enumerator yields null or another value that waits.
		/// </summary>
		public void Step()
		{
			this.SteppedFrame = Time.frameCount;
			int run = this.run;
			while (run == this.run && this.frames.Count > 0)
			{
				Frame frame = this.frames.Peek();
				bool running;
				try
				{
					running = frame.Enumerator.MoveNext();
				}
				catch
				{
					// A failing enumerator ends its fiber, as a failing coroutine ends in Unity.
					if (run == this.run)
					{
						this.Terminate();
					}
					throw;
				}
				if (run != this.run)
				{
					return;
				}
				if (!running)
				{
					this.frames.Pop();
					frame.Exit();
					continue;
				}
				object current = frame.Enumerator.Current;
				if (current is OnExit onExit)
				{
					frame.AddExitHandler(onExit.handler);
				}
				else if (current is Goto jump)
				{
					this.frames.Pop();
					this.Push(jump.enumerator);
					frame.Exit();
				}
				else if (current is Wait wait)
				{
					this.frames.Push(new Frame(FiberHelper.Wait(wait.seconds)));
				}
				else if (current is IEnumerator enumerator)
				{
					this.frames.Push(new Frame(enumerator));
				}
				else
				{
					return;
				}
			}
		}

		/// <summary>
		/// Stops what runs and runs its pending exit handlers, innermost first.
		/// </summary>
		public void Terminate()
		{
			this.run++;
			Frame[] frames = this.frames.ToArray();
			this.frames.Clear();
			foreach (Frame frame in frames)
			{
				frame.Exit();
			}
		}

		/// <summary>
		/// Yielded by an enumerator: the handler runs once when that enumerator ends, is terminated
		/// or is left by a Goto, or when the fiber restarts.
		/// </summary>
		public class OnExit
		{
			internal readonly Action handler;

			public OnExit(Action handler)
			{
				this.handler = handler;
			}
		}

		/// <summary>
		/// Yielded by an enumerator: waits the given game seconds, Time.deltaTime summed.
		/// </summary>
		public class Wait
		{
			internal readonly float seconds;

			public Wait(float seconds)
			{
				this.seconds = seconds;
			}
		}

		/// <summary>
		/// Yielded by an enumerator: ends it, running its exit handlers, and runs the given one in its
		/// place from the same Step.
		/// </summary>
		public class Goto
		{
			internal readonly IEnumerator enumerator;

			public Goto(IEnumerator enumerator)
			{
				this.enumerator = enumerator;
			}
		}

		private class Frame
		{
			public readonly IEnumerator Enumerator;

			private List<Action> exitHandlers;

			public Frame(IEnumerator enumerator)
			{
				this.Enumerator = enumerator;
			}

			public void AddExitHandler(Action handler)
			{
				if (this.exitHandlers == null)
				{
					this.exitHandlers = new List<Action>();
				}
				this.exitHandlers.Add(handler);
			}

			/// <summary>
			/// Runs the exit handlers once, the last added first.
			/// </summary>
			public void Exit()
			{
				List<Action> handlers = this.exitHandlers;
				this.exitHandlers = null;
				if (handlers == null)
				{
					return;
				}
				for (int i = handlers.Count - 1; i >= 0; i--)
				{
					if (handlers[i] != null)
					{
						handlers[i]();
					}
				}
			}
		}
	}
}
