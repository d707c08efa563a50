using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Pet : Entity<Pet, PetDefinition>
{

}
