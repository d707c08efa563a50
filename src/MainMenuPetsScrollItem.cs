/*
 * Scroll item for one pet. Initialize stores the definition and places a new instance of its
 * prefab under the parent with zero position, no rotation and unit scale, on this item's layer.
 */
using UnityEngine;

public class MainMenuPetsScrollItem : MonoBehaviour
{
    public Transform parent;
    public Transform pivot;
    public PetDefinition PetDefinition { get; private set; }

    public void Initialize(PetDefinition petDefinition)
    {
        PetDefinition = petDefinition;
        var pet = (GameObject)Instantiate(petDefinition.Prefab);
        pet.transform.parent = parent;
        pet.transform.localPosition = Vector3.zero;
        pet.transform.localRotation = Quaternion.identity;
        pet.transform.localScale = Vector3.one;
        NGUITools.SetLayer(pet, gameObject.layer);
    }
}
