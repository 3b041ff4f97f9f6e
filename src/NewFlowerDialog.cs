using UnityEngine;

/// <summary>
/// Shows a flower the player grew for the first time ("DialogNewFlower").
/// </summary>
public class NewFlowerDialog : DialogBase
{
	public void SetItem(ItemList item)
	{
		throw new System.NotImplementedException();
	}

	public void SetCallback(System.Action onClose)
	{
		throw new System.NotImplementedException();
	}
}
