using UnityEngine;

/// <summary>
/// Opening and closing animation of the reservation slots in the facility menu.
/// </summary>
public class FacilityReserveAnimation : MonoBehaviour
{
	public void StartOpen()
	{
		gameObject.SetActive(true);
		Play("OpenReserve");
	}

	public void Close()
	{
		Play("CloseReserve");
		gameObject.SetActive(false);
	}

	void Play(string clip)
	{
		Animation anime = GetComponent<Animation>();
		if (anime != null && anime[clip] != null)
		{
			anime.Play(clip);
		}
	}
}
