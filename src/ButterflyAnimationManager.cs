using System.Collections;
using UnityEngine;

/// <summary>
/// A butterfly on the field. Caught with a tap (a few times per time slot), it gives experience and
/// a flower seed, then flies away.
/// </summary>
public class ButterflyAnimationManager : MonoBehaviour
{
	// Catches per time slot of FlowerBedSettingsUtil.
	const int CATCH_MAX = 3;
	const float FLY_AWAY_TIME = 1f;

	bool m_Touched;

	public void TouchAnimal()
	{
		if (m_Touched)
		{
			return;
		}
		m_Touched = true;
		int count = FlowerBedSettingsUtil.I.GetButterflyDayCount();
		if (count < CATCH_MAX)
		{
			FlowerBedSettingsUtil.I.SetButterflyTermCount(count + 1);
			GameController.CreateExpStar(gameObject);
			Pair<ItemList, int> seed = FlowerBedSettingsUtil.I.LotNormalButterfly();
			GameObject prefab = GameController.sInstance.m_FlowerSeed;
			if (prefab != null)
			{
				GameObject obj = (GameObject)Instantiate(prefab);
				obj.transform.parent = GameController.sInstance.m_FlowerSeedBox.transform;
				obj.transform.position = transform.position;
				FlowerSeed flowerSeed = obj.GetComponent<FlowerSeed>();
				flowerSeed.SetItem(seed.Key, seed.Value);
				flowerSeed.StartToShutterAnimation(seed);
			}
			else
			{
				PlayerController.AddItemCount(seed.Key, seed.Value);
			}
		}
		StartCoroutine(FlyAway());
	}

	IEnumerator FlyAway()
	{
		Animation anime = GetComponent<Animation>();
		if (anime != null && anime["FlyAway"] != null)
		{
			anime.Play("FlyAway");
		}
		yield return new WaitForSeconds(FLY_AWAY_TIME);
		Destroy(gameObject);
	}
}
