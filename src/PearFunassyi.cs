using System.Collections;
using UnityEngine;

/// <summary>
/// A pear of the pear tree event that drops and flies into the shutter box. The pear is already
/// credited by the fruit that dropped it; at the end of the flight the event counter shows it.
/// </summary>
public class PearFunassyi : MonoBehaviour
{
	const float FLIGHT_TIME = 0.6f;

	public void SetItem(ItemList item, int count)
	{
		exSprite sprite = GetComponent<exSprite>();
		if (sprite != null)
		{
			SpriteUtility.SetItemSprite(sprite, item);
		}
	}

	public void StartToShutterAnimation(Pair<ItemList, int> pear)
	{
		StartCoroutine(_Fly(pear));
	}

	IEnumerator _Fly(Pair<ItemList, int> pear)
	{
		// Rises and fades upward toward the HUD while the shutter box takes it.
		Vector3 from = transform.localPosition;
		Vector3 to = from + new Vector3(0f, 3f, 0f);
		for (float t = 0f; t < FLIGHT_TIME; t += Time.deltaTime)
		{
			transform.localPosition = Vector3.Lerp(from, to, t / FLIGHT_TIME);
			yield return null;
		}
		if (EventCurrencyCounterManager.sInstance != null)
		{
			EventCurrencyCounterManager.sInstance.SetEventCurrencyText(PlayerController.GetItemCount(pear.Key).ToString());
		}
		Destroy(gameObject);
	}
}
