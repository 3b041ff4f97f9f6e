/*
 * Responds to a tap on a broken fishing point in three tiers: below the fishing unlock level it
 * shows a level caution, before map area 0 is extended it shows a hint, and afterwards it hands
 * off to the ExtendBuildingObject on the same object.
 */
using UnityEngine;

public class BrokenFishingObject : MonoBehaviour
{
	public void OnTap()
	{
		if (PlayerController.sInstance.m_Level < FishingController.sInstance.m_TutorialParam.UnlockLevel)
		{
			TouchController.sInstance.CreateFieldCaution(this.transform, string.Format(GameString.GetString("FIELDCAUTION0"), FishingController.sInstance.m_TutorialParam.UnlockLevel), Color.black, -1);
		}
		else if (MapController.sInstance.HasExtendedArea(0) == false)
		{
			TouchController.sInstance.CreateFieldCaution(this.transform, GameString.GetString("HINT17"), Color.black, -1);
			Tutorial_LetsFishing.OnTapBrokenFishPoint();
		}
		else //自分がタップして拡張したあと、経過時間表示
		{
			ExtendBuildingObject eo = this.transform.GetComponent<ExtendBuildingObject>(); //自分も拡張放置小屋（壊れてるやつ）だったら
			if (eo != null)
			{
				Tutorial_LetsFishing.OnTapBrokenFishPoint();

				if (eo.IsExtending() == true)
				{

					// Game-camera screen coordinates are mapped back through the UI camera so the
					// meter sits over the building in UI space, then shifted by fixed offsets.
					Vector3 buildPos = GameCamera.Get().WorldToScreenPoint(this.transform.position);
					Vector3 worldPos = UICamera.Get().ScreenToWorldPoint(buildPos);

					Vector3 meterPos = new Vector3(worldPos.x - 100, worldPos.y - 20, -50);
					UIController.GrowMeterActiveOn(eo, meterPos);
				}
				else
				{
					UIController.OpenFishingExtendDialog(eo);
				}

			}
		}
	}
}
