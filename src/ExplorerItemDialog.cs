using UnityEngine;

/// <summary>
/// Shows what an explorer brought back ("DialogExplorerItem").
/// </summary>
public class ExplorerItemDialog : DialogBase
{
	public void SetItemInfo(ExplorerManager explorer)
	{
		throw new System.NotImplementedException();
	}
}
