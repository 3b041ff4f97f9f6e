using UnityEngine;

/// <summary>
/// Shows what a cat food can brought ("DialogNekocan").
/// </summary>
public class NekocanItemDialog : DialogBase
{
	public void SetItemInfo(CatfoodGetItemModel result)
	{
		throw new System.NotImplementedException();
	}
}
