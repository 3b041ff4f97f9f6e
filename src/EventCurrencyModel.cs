using System.Collections.Generic;

/// <summary>
/// Event currencies in the old int-keyed save form.
/// </summary>
[System.Serializable]
public class EventCurrencyModel
{
	public Dictionary<int, int> data;
}
