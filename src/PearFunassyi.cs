using UnityEngine;

/// <summary>
/// A pear of the pear tree event that drops and flies into the shutter box.
/// </summary>
public class PearFunassyi : MonoBehaviour
{
	public void SetItem(ItemList item, int count)
	{
		throw new System.NotImplementedException();
	}

	public void StartToShutterAnimation(Pair<ItemList, int> pear)
	{
		throw new System.NotImplementedException();
	}
}
