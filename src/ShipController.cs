using UnityEngine;

/// <summary>
/// The ship at the pier.
/// </summary>
public class ShipController : MonoBehaviour
{
	public void OnPushShip()
	{
		throw new System.NotImplementedException();
	}
}
