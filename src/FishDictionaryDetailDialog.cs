using UnityEngine;

/// <summary>
/// Shows one fish of the fish dictionary ("DialogFishDictionaryDetail").
/// </summary>
public class FishDictionaryDetailDialog : DialogBase
{
	public void Setup(ItemList item)
	{
		throw new System.NotImplementedException();
	}
}
