// Stands in for Everyplay, which shares a replay of the run: its sharing dialog records that it was shown and closes at once.
using System;

public static class Everyplay
{
	public static event Action WasClosed;

	public static int SharingModalsShown { get; private set; }

	public static void ShowSharingModal()
	{
		SharingModalsShown++;
		UnityEngine.Engine.Record("Everyplay", "sharing dialog shown");
		if (WasClosed != null)
		{
			WasClosed();
		}
	}
}
