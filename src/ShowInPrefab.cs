using System;

/// <summary>
/// Marks a property that Instantiator2 exports from a prefab's scripts; ShowInInspector says
/// whether it is listed for editing.
/// </summary>
[AttributeUsage(AttributeTargets.Property)]
public class ShowInPrefab : Attribute
{
	public bool ShowInInspector;

	public ShowInPrefab(bool showInInspector = true)
	{
		this.ShowInInspector = showInInspector;
	}
}
