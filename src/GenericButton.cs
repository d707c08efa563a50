/*
 * Tags a button with a ButtonType and, in Awake, stores scaleTransform's starting local scale in
 * originalTransformSize.
 */
using UnityEngine;

public class GenericButton : MonoBehaviour
{
    public enum ButtonType
    {
        Generic,
        Free,
        Purchase,
        Tab,
        SelectionArrow,
        Play
    }

    public ButtonType buttonType;
    public Transform scaleTransform;

	/// <summary>
	/// Not serialized, so it is not saved in the scene. It stays zero if scaleTransform is null.
	/// </summary>
	[System.NonSerialized] public Vector3 originalTransformSize;

    void Awake()
    {
        if (scaleTransform != null)
            originalTransformSize = scaleTransform.localScale;
    }
}
