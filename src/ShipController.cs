using UnityEngine;

/// <summary>
/// The ship at the pier: a tap sounds its horn and plays its rocking.
/// </summary>
public class ShipController : MonoBehaviour
{
	public void OnPushShip()
	{
		EL_Singleton<SoundManager>.GetInstance().Play(SoundManager.SE.CommonTap, -1);
		Animation anime = GetComponent<Animation>();
		if (anime != null && anime["PushShip"] != null)
		{
			anime.Play("PushShip");
		}
	}
}
