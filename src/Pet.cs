/// <summary>
/// Pet pairs the Entity base with PetDefinition and adds nothing of its own.
/// </summary>
public class Pet : Entity<Pet, PetDefinition>
{
}
