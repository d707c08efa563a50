using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PetManager : EntityManager<PetDefinition, Pet>
{
	public PetBehaviour CurrentPet { get { throw new NotImplementedException(); } }
}
