using UnityEngine;

/// <summary>
/// The coins that fly to the HUD when an order is cleared.
/// </summary>
public class OrderAddMoney : MonoBehaviour
{
	public static OrderAddMoney sInstance;

	/// <summary>
	/// Set once the order's money has been added.
	/// </summary>
	public bool m_AlreadyAddMoneyFlag = false;

	public void ResetAnimation()
	{
		throw new System.NotImplementedException();
	}
}
