/*
 * Handles a tap on the broken explorer cave. A low player level or an unopened bridge shows a
 * field caution and stops. Otherwise the attached ExtendBuildingObject decides between the grow
 * meter and the extend dialog.
 */
using UnityEngine;

public class BrokenExplorerCave : MonoBehaviour
{
	public void OnTap () {		
		// Runs before the gates, so the tutorial also sees taps that are then refused.
		Tutorial_LetsExplorer.OnTapBrokenExplorerCave ();

		if (PlayerController.sInstance.m_Level < GameController.sInstance.m_ItemList.Param [1243].UnLockLevel) {
			TouchController.sInstance.CreateFieldCaution (transform, System.String.Format (GameString.GetString ("FIELDCAUTION0"), GameController.sInstance.m_ItemList.Param [1243].UnLockLevel), Color.black, -1);
			return ;
		}

		if (!MapController.sInstance.m_BrokenBridge.HasOpenedBridge ()) {
			TouchController.sInstance.CreateFieldCaution (transform, GameString.GetString ("HINT17"), Color.black, -1);
			return ;
		}

		ExtendBuildingObject moveObject = transform.GetComponent<ExtendBuildingObject> ();
		if (moveObject != null) {
			if (moveObject.IsExtending ()) {
				// The game-camera world position is taken through screen space into UI space.
				Vector3 pos = GameCamera.Get ().WorldToScreenPoint (transform.position);
				Vector3 CreatePos = UICamera.Get ().ScreenToWorldPoint (pos);
				Vector3 GrowMeterPos = new Vector3 (CreatePos.x - 100, CreatePos.y - 20, -50);
				UIController.GrowMeterActiveOn (moveObject, GrowMeterPos);
			} else {
				UIController.OpenExplorerExtendDialog (moveObject);
			}
		}
	}

}
