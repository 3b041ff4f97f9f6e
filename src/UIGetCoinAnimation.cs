using UnityEngine;

/// <summary>
/// Coins that fly to the coin counter.
/// </summary>
public class UIGetCoinAnimation : MonoBehaviour
{
	public int m_AddMoneyCount = 0;
}
