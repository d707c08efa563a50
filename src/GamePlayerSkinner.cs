/*
 * A Unity component that holds one GamePlayerSkin in a public field.
 */
using UnityEngine;

public class GamePlayerSkinner : MonoBehaviour
{
	public GamePlayerSkin skin;
}
