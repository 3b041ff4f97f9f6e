using UnityEngine;

/// <summary>
/// The icon of an island in the friend lists.
/// </summary>
public class FriendIslandIcon : MonoBehaviour
{
	public void SetupIconOnly(FriendListInfoModel model, bool isController)
	{
		throw new System.NotImplementedException();
	}

	public void SetFireworks(FireworksInfoModel fireworks)
	{
		throw new System.NotImplementedException();
	}
}
