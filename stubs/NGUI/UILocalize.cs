// NGUI stand-in: the component naming the localization key of a label.
using UnityEngine;

public class UILocalize : MonoBehaviour
{
	public string key;
}
