using UnityEngine;

/// <summary>
/// An item that flies to the HUD when it is got.
/// </summary>
public class UIGetItemAnimation : MonoBehaviour
{
	public void SetItemSprite(ItemList item)
	{
		throw new System.NotImplementedException();
	}
}
