using UnityEngine;

public class PetManager : EntityManager<PetDefinition, Pet>
{
	/// <summary>
	/// A new instance of the current pet's prefab for a run; null when no pet is chosen.
	/// </summary>
	public PetBehaviour CurrentPet
	{
		get
		{
			if (this.Current == null)
			{
				return null;
			}
			return ((GameObject)Object.Instantiate(this.Current.Definition.Prefab)).GetComponent<PetBehaviour>();
		}
	}
}
