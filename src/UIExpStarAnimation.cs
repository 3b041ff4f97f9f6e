using UnityEngine;

/// <summary>
/// An experience star that flies to the HUD when an order is cleared.
/// </summary>
public class UIExpStarAnimation : MonoBehaviour
{
	public int m_AddExpPoint = 0;
	/// <summary>
	/// Set when the star comes from an order.
	/// </summary>
	public bool m_OrderFlag = false;
	public int m_OrderId = 0;
}
