using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class EntityManager<D, E> where D : EntityDefinition<D> where E : Entity<E, D>, new()
{
	public event Action<EntityManager<D, E>, E> OnEntityCreated;
	public event Action OnCurrentChanged;

	public EntityDatabase<D> Database { get; private set; }
	public List<E> Entities { get { throw new NotImplementedException(); } }
	public E Current { get { throw new NotImplementedException(); } set { throw new NotImplementedException(); } }

	public void Initialize(EntityDatabase<D> database) { throw new NotImplementedException(); }
	public E Create(D definition) { throw new NotImplementedException(); }
	public E GetEntityFromDefinition(D definition) { throw new NotImplementedException(); }
	public bool AllEntitiesCreated() { throw new NotImplementedException(); }
}
