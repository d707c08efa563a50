using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class EntityDatabase<D> : ScriptableObject where D : EntityDefinition<D>
{
	public List<D> entities;
}
