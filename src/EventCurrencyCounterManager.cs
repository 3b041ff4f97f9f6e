using UnityEngine;

/// <summary>
/// The counter of the running event's currency in the HUD.
/// </summary>
public class EventCurrencyCounterManager : MonoBehaviour
{
	public static EventCurrencyCounterManager sInstance;

	public void SetEventCurrencyText(string text)
	{
		throw new System.NotImplementedException();
	}

	public void SetEventCurrency(int id, bool animate)
	{
		throw new System.NotImplementedException();
	}

	public void SetLastCurrencyCount(int id)
	{
		throw new System.NotImplementedException();
	}
}
