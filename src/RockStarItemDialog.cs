using UnityEngine;

/// <summary>
/// Shows what a star rock gave ("DialogRockStarItem").
/// </summary>
public class RockStarItemDialog : DialogBase
{
	public void SetItemInfo(RockManager rockStar)
	{
		throw new System.NotImplementedException();
	}
}
