// NGUI stand-in: the base of every UI element placed on screen.
using UnityEngine;

public class UIRect : MonoBehaviour
{
}
