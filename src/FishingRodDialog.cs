using UnityEngine;

/// <summary>
/// The fishing rod popup: the selected rod and its repair time, which rubies can skip.
/// </summary>
public class FishingRodDialog : DialogBase
{
	public static FishingRodDialog _sInstance;

	public static new FishingRodDialog sInstance
	{
		get
		{
			throw new System.NotImplementedException();
		}
	}

	public void CloseUI()
	{
		throw new System.NotImplementedException();
	}

	public ItemList GetSelectedRod()
	{
		throw new System.NotImplementedException();
	}

	/// <summary>
	/// Seconds left until the selected rod is repaired.
	/// </summary>
	public long GetDiffTime()
	{
		throw new System.NotImplementedException();
	}

	public float GetRepairFullTime()
	{
		throw new System.NotImplementedException();
	}

	public void SkipTime(ItemList rod)
	{
		throw new System.NotImplementedException();
	}

	public void SendSkipTimeActionLog(bool isSkipAll, string useRuby, ItemList rod)
	{
		throw new System.NotImplementedException();
	}
}
