using UnityEngine;

/// <summary>
/// Inspector extension for an array field: names the method that supplies its elements.
/// </summary>
public class PropertyArrayAttribute : PropertyAttribute
{
	public readonly string getter;
	public readonly bool editable;

	public PropertyArrayAttribute(string getter, bool editable)
	{
		this.getter = getter;
		this.editable = editable;
	}
}
