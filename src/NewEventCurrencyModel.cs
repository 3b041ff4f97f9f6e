using System.Collections.Generic;

/// <summary>
/// Event currencies keyed by the id as a decimal string.
/// </summary>
[System.Serializable]
public class NewEventCurrencyModel
{
	public Dictionary<string, int> data;
}
