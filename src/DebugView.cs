/*
 * Debug switches held in static fields, shared by every scene and instance.
 */
using UnityEngine;

public class DebugView : MonoBehaviour
{
	public static bool FlyPlayer;
	public static bool[] layers = new bool[] { true, true, true, true };
}
