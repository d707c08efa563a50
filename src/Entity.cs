/*
 * Instance data tied to a definition; setting Definition also updates DefinitionID, the value
 * serialized as "id".
 */
using System;

[Serializable]
public abstract class Entity<T, D> where D : EntityDefinition<D>
{
	private D definition;

	public D Definition
	{
		get
		{
			return this.definition;
		}
		set
		{
			this.definition = value;
			this.DefinitionID = this.definition.ID;
		}
	}

	[JsonSerializable("id")]
	public string DefinitionID
	{
		get;
		set;
	}
}
