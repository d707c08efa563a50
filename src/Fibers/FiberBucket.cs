namespace Fibers
{
	/// <summary>
	/// Who steps a fiber: the library, once a frame (Update), or the fiber's owner (Manual).
	/// </summary>
	public enum FiberBucket
	{
		Update,
		Manual
	}
}
