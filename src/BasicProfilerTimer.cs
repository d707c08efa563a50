using System;
using System.Diagnostics;

/// <summary>
/// Times the block it wraps in a using statement and logs how long it took.
/// </summary>
public class BasicProfilerTimer : IDisposable
{
	private readonly string label;
	private readonly Stopwatch stopwatch = Stopwatch.StartNew();

	public BasicProfilerTimer(string label)
	{
		this.label = label;
	}

	public void Dispose()
	{
		this.stopwatch.Stop();
		UnityEngine.Debug.Log(string.Format("{0}: {1} ms", this.label, this.stopwatch.ElapsedMilliseconds));
	}
}
