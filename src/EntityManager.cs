using System;
using System.Collections.Generic;

/// <summary>
/// The entities a player owns of one kind, and the current one. Entities and the current entity
/// are saved by definition ID and matched to the database again by Initialize.
/// </summary>
public class EntityManager<D, E> where D : EntityDefinition<D> where E : Entity<E, D>, new()
{
	public event Action<EntityManager<D, E>, E> OnEntityCreated;
	public event Action OnCurrentChanged;

	private E current;

	public EntityManager()
	{
		this.Entities = new List<E>();
	}

	public EntityDatabase<D> Database { get; private set; }

	[JsonSerializable("entities", JsonOption.Container)]
	public List<E> Entities { get; private set; }

	[JsonSerializable("current")]
	protected string CurrentID { get; set; }

	/// <summary>
	/// Setting a new value raises OnCurrentChanged; null is allowed and means none.
	/// </summary>
	public E Current
	{
		get
		{
			return this.current;
		}
		set
		{
			if (this.current == value)
			{
				return;
			}
			this.current = value;
			this.CurrentID = value != null ? value.DefinitionID : null;
			if (this.OnCurrentChanged != null)
			{
				this.OnCurrentChanged();
			}
		}
	}

	/// <summary>
	/// Saved entities whose definition is no longer in the database are dropped.
	/// </summary>
	public void Initialize(EntityDatabase<D> database)
	{
		this.Database = database;
		for (int i = this.Entities.Count - 1; i >= 0; i--)
		{
			D definition = database.GetDefinition(this.Entities[i].DefinitionID);
			if (definition == null)
			{
				this.Entities.RemoveAt(i);
			}
			else
			{
				this.Entities[i].Definition = definition;
			}
		}
		this.current = this.Entities.Find(e => e.DefinitionID == this.CurrentID);
	}

	/// <summary>
	/// The first entity created becomes the current one.
	/// </summary>
	public virtual E Create(D definition)
	{
		E entity = new E();
		entity.Definition = definition;
		this.Entities.Add(entity);
		if (this.current == null)
		{
			this.Current = entity;
		}
		if (this.OnEntityCreated != null)
		{
			this.OnEntityCreated(this, entity);
		}
		return entity;
	}

	public E GetEntityFromDefinition(D definition)
	{
		return this.Entities.Find(e => e.Definition == definition);
	}

	public bool AllEntitiesCreated()
	{
		return this.Database.entities.TrueForAll(d => this.GetEntityFromDefinition(d) != null);
	}
}
