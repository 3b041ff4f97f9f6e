/*
 * Handles the purchase and character side of touch control: confirming a placement, spawning
 * purchase particles over an object's footprint, repeated buying or re-placing of connectable deco
 * parts, and character tap reactions. OnPushDecideButton picks between confirming at once, opening
 * the succession-buy dialog, or showing a shortage-of-money dialog. Every confirm path runs the
 * same three calls in order: SetPushDisideButton(true), MovingModeEnd(false), then
 * PushDecideButton. The succession coroutines share ShopDialog.sInstance.SuccessionInfo, a list of
 * placed map ids keyed from 1, and read its last two entries to choose where the next copy goes.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;


/*
 * タッチ制御用クラス
 * カメラ移動などを制御する
 */
public partial class TouchController : MonoBehaviour {

	/// <summary>
	/// Touch gesture states: Ready, Pinch and Slide.
	/// </summary>
	public enum TouchState {
		Ready,
		Pinch,
		Slide,
	}

	/// <summary>
	/// Create the particle.
	/// </summary>
	/// <param name='moveobject'>
	/// Moveobject.
	/// </param>
	void CreateParticle (GameObject moveobject)
	{
		// Spawns one particle per map cell covered by the object, so nothing happens if the object
		// has no ObjectManager.
		ObjectManager manager = moveobject.GetComponent<ObjectManager> ();
		List<int> mapId = new List<int> ();
		if (manager != null) {
			// m_SideDiamond is the cell count of a square footprint (1, 4, 9 or 16, so a side of 1
			// to 4). Columns count down from m_MapId and rows step by 30. For m_MapId 100 with
			// value 4, the cells are 100, 99, 130 and 129. Any other value leaves the list empty,
			// so no particle is spawned.
			switch (manager.m_SideDiamond) {
			case 1:
				mapId.Add (manager.m_MapId);
				break;
			case 4:
				mapId.Add (manager.m_MapId);
				mapId.Add (manager.m_MapId - 1);

				mapId.Add (manager.m_MapId + 30);
				mapId.Add (manager.m_MapId + 30 - 1);
				break;
			case 9:
				mapId.Add (manager.m_MapId);
				mapId.Add (manager.m_MapId - 1);
				mapId.Add (manager.m_MapId - 2);

				mapId.Add (manager.m_MapId + 30);
				mapId.Add (manager.m_MapId + 30 - 1);
				mapId.Add (manager.m_MapId + 30 - 2);

				mapId.Add (manager.m_MapId + 60);
				mapId.Add (manager.m_MapId + 60 - 1);
				mapId.Add (manager.m_MapId + 60 - 2);
				break;
			case 16:
				mapId.Add (manager.m_MapId);
				mapId.Add (manager.m_MapId - 1);
				mapId.Add (manager.m_MapId - 2);
				mapId.Add (manager.m_MapId - 3);

				mapId.Add (manager.m_MapId + 30);
				mapId.Add (manager.m_MapId + 30 - 1);
				mapId.Add (manager.m_MapId + 30 - 2);
				mapId.Add (manager.m_MapId + 30 - 3);

				mapId.Add (manager.m_MapId + 60);
				mapId.Add (manager.m_MapId + 60 - 1);
				mapId.Add (manager.m_MapId + 60 - 2);
				mapId.Add (manager.m_MapId + 60 - 3);

				mapId.Add (manager.m_MapId + 90);
				mapId.Add (manager.m_MapId + 90 - 1);
				mapId.Add (manager.m_MapId + 90 - 2);
				mapId.Add (manager.m_MapId + 90 - 3);
				break;
			}
			for (int i = 0; i < mapId.Count; i++) {
				GameObject obj = Instantiate (m_PurchaseParticle) as GameObject;
				// Uses the cell's map position with z moved by -5.
				obj.transform.position = new Vector3 (MapController.GetPositionByMapID (mapId [i]).x, MapController.GetPositionByMapID (mapId [i]).y, MapController.GetPositionByMapID (mapId [i]).z - 5.0f);
				OneShot oneShot = obj.GetComponent<OneShot> ();
				if (oneShot != null) {
					// Passes 1.8 to the OneShot component if the particle prefab has one.
					// Instances without it are left untouched.
					oneShot.SetOneShot (1.8f);
				}
			}
		}
	}



	/// <summary>
	/// m_RubyPurchaseOKFlag is true only while MovingModeEnd(false) runs, so that call sees a
	/// completed ruby purchase. Both ruby flags are cleared afterwards.
	/// </summary>
	public void PurchaseRubyResult ()
	{
		m_RubyPurchaseOKFlag = true;
		m_RubyPurchaseTransmitting = false;
		m_PurchaseFlag = false;
		MovingModeEnd (false);
		m_RubyPurchaseOKFlag = false;
		m_RubyPurchaseFlag = false;
	}

	/// <summary>
	/// Clears the in-flight and decide-button flags so another decide press is accepted.
	/// </summary>
	public void PurchaseRubyFailure ()
	{
		m_RubyPurchaseTransmitting = false;
		m_PushDisideButtonFlag = false;
	}

	/// <summary>
	/// Static setter that writes through sInstance, so an instance must already exist.
	/// </summary>
	public static void SetRubyRubyPurchaseFlag (bool flag)
	{
		sInstance.m_RubyPurchaseFlag = flag;
	}

	public void OnPushDecideButton ()
	{
		bool buyFlag = m_PurchaseFlag;
		// A plain move, with no purchase, ruby purchase or reposit pending, is confirmed at once.
		if (!buyFlag && !m_RubyPurchaseFlag && !m_RepositFlag) {
			sInstance.SetPushDisideButton (true);
			sInstance.MovingModeEnd (false);
			sInstance.PushDecideButton ();
			return;
		}

		// On the first press during a succession run, the flag is set before the dialog opens, so
		// a second press skips this branch. Confirming runs the normal three-step confirm, and
		// cancelling clears the flag so the dialog can show again.
		if (!m_RepositFlag && ShopDialog.sInstance.SuccessionInfo.Count > 0 && !ShopDialog.sInstance.HashSuccessionDialogShown) {
			ShopDialog.sInstance.HashSuccessionDialogShown = true;
			UIController.OpenSuccessionBuyDialog (m_MovingObjInfo.GetComponent<ObjectManager> ().m_Item, () => {
				sInstance.SetPushDisideButton (true);
				sInstance.MovingModeEnd (false);
				sInstance.PushDecideButton ();
			}, () => {
				ShopDialog.sInstance.HashSuccessionDialogShown = false;
			});
			return;
		}


		// Items with an event-currency price are confirmed without a coin check.
		if (buyFlag == true && GameController.GetEventCurrencyPrice (m_MovingObjInfo.GetComponent<ObjectManager> ().m_Item) > 0) {
			sInstance.SetPushDisideButton (true);
			sInstance.MovingModeEnd (false);
			sInstance.PushDecideButton ();
		}
		else if(buyFlag == true && GameController.GetEventCurrencyPrice (m_MovingObjInfo.GetComponent<ObjectManager> ().m_Item) <= 0){
			// Coin purchases check the player's money with the negated price first.
			int money = GameController.GetCoinPrice (m_MovingObjInfo.GetComponent<ObjectManager> ().m_Item);

			if (PlayerController.HasMoney (-money)) {
				sInstance.SetPushDisideButton (true);
				sInstance.MovingModeEnd (false);
				sInstance.PushDecideButton ();
			} else {

				//	所持金が足らないダイアログを表示
				int lostmoney = PlayerController.GetMoney () - money;
				Dictionary<string, int> param = new Dictionary<string, int>();
				param.Add ("LostMoney", Mathf.Abs (lostmoney));
				UIController.OpenCautionDialog (CautionDialog.CautionType.SHORTAGE_MONEY, param, null);
			}
		}
		else{
			// Reached when m_PurchaseFlag is false but a ruby purchase or reposit is pending.
			sInstance.SetPushDisideButton (true);
			sInstance.MovingModeEnd (false);
			sInstance.PushDecideButton ();
		}
	}

	IEnumerator _SuccessionBuy(ObjectManager obj)
	{
		// Waits one frame before acting, then stops if the object is gone by then.
		yield return null;

		if (obj == null) {
			yield break;
		}

		var decoPartConnect = obj.GetComponent<DecoPartConnect>();
		var decoPartTile = obj.GetComponent<DecoPartTile>();

		var ignoreContinuousReposit = new IgnoreContinuousReposit();
		// Only DecoPartConnect or DecoPartTile objects that IgnoreContinuousReposit does not
		// exclude get a follow-up copy.
		if (!ignoreContinuousReposit.IsIgnoreContinuousBuy(obj.m_Item)) {
			if (decoPartConnect != null || decoPartTile != null) {
				// Treated as a tile only when there is no DecoPartConnect component.
				bool isTile = decoPartConnect == null;
				var coinPrice = GameController.GetCoinPrice(obj.m_Item);
				var rubyPrice = GameController.GetRubyPrice(obj.m_Item);
				// A coin price of -1 marks a ruby-only item.
				var isRubyItem = coinPrice == -1;

				//値段表示
				if (ShopDialog.sInstance.HashSuccessionDialogShown) {
					Color textColor = new Color32 (29, 82, 91, 255);

					if (isRubyItem) {
						// The price is negated for display, so a ruby price of 50 shows as "-50".
						GameController.sInstance.CreateFieldText (m_ObjectMoveAssist.transform, (rubyPrice *= -1).ToString (), textColor, FieldText.IconType.RUBY);
					} else {
						GameController.sInstance.CreateFieldText (m_ObjectMoveAssist.transform, (coinPrice *= -1).ToString (), textColor, FieldText.IconType.COIN);
					}
				}

				//1つ目を購入
				ShopDialog.sInstance.SuccessionInfo.Add (ShopDialog.sInstance.SuccessionInfo.Count + 1, MapController.Position2NearMapId (obj.transform.localPosition) - 1);
				var nextMapId = -1;
				var count = ShopDialog.sInstance.SuccessionInfo.Count;
				// With two or more recorded ids, the last two give the direction of the next cell.
				// With only one, the first empty neighbour is used. If none is found, nextMapId
				// stays -1 and is still passed on.
				if (2 <= count) {
					nextMapId = MapController.sInstance.GetSuccessionNextMapId (isTile, ShopDialog.sInstance.SuccessionInfo [count - 1], ShopDialog.sInstance.SuccessionInfo [count]); 
				}
				else {
					var choices = MapController.sInstance.GetNeighborEmptyMapId (isTile, ShopDialog.sInstance.SuccessionInfo [count]);
					if (choices.Count != 0){
						nextMapId = choices.First ().Value;
					}
				}

				var newObject = GameController.sInstance.ItemPurchase ((ItemList)obj.m_ObjectType, isRubyItem, obj.TurnFlag, nextMapId);
				// Moves the camera to the newly bought copy.
				GameCamera.MoveHighSpeed (newObject.transform.localPosition, -1);
			}
		}
	}

	IEnumerator _SuccessionReposit(ObjectManager obj)
	{
		yield return null;

		if (obj == null) {
			yield break;
		}

		var decoPartConnect = obj.GetComponent<DecoPartConnect>();
		var decoPartTile = obj.GetComponent<DecoPartTile>();

		var ignoreContinuousReposit = new IgnoreContinuousReposit();
		if (!ignoreContinuousReposit.IsIgnoreContinuousBuy(obj.m_Item)) {
			if (decoPartConnect != null || decoPartTile != null) {
				bool isTile = decoPartConnect == null;

				//在庫が0でNONSEASONのアイテムの場合は何もしない
				if (PlayerController.GetCountInBox(obj.m_Item) != 0 || GameController.sInstance.m_ItemList.Param[obj.m_ObjectType].ShopType != ShopType.NONSEASON) {

					// An empty box means the next copy must be bought, in the same way as
					// _SuccessionBuy but without the price text. Otherwise a copy is taken from
					// the box with ItemReposit.
					if (PlayerController.GetCountInBox(obj.m_Item) == 0) {
						var coinPrice = GameController.GetCoinPrice(obj.m_Item);
						var rubyPrice = GameController.GetRubyPrice(obj.m_Item);
						var isRubyItem = coinPrice == -1;

						//1つ目を購入
						ShopDialog.sInstance.SuccessionInfo.Add (ShopDialog.sInstance.SuccessionInfo.Count + 1, MapController.Position2NearMapId (obj.transform.localPosition) - 1);
						var nextMapId = -1;
						var count = ShopDialog.sInstance.SuccessionInfo.Count;
						if (2 <= count) {
							nextMapId = MapController.sInstance.GetSuccessionNextMapId (isTile, ShopDialog.sInstance.SuccessionInfo [count - 1], ShopDialog.sInstance.SuccessionInfo [count]); 
						}
						else {
							var choices = MapController.sInstance.GetNeighborEmptyMapId (isTile, ShopDialog.sInstance.SuccessionInfo [count]);
							if (choices.Count != 0){
								var firstChoice = choices.First ();
								nextMapId = firstChoice.Value;
							}
						}

						var newObject = GameController.sInstance.ItemPurchase ((ItemList)obj.m_ObjectType, isRubyItem, obj.TurnFlag, nextMapId);
						GameCamera.MoveHighSpeed (newObject.transform.localPosition, -1);
					}
					else{
						ShopDialog.sInstance.SuccessionInfo.Add (ShopDialog.sInstance.SuccessionInfo.Count + 1, MapController.Position2NearMapId (obj.transform.localPosition) - 1);
						var nextMapId = -1;
						var count = ShopDialog.sInstance.SuccessionInfo.Count;
						if (2 <= count) {
							nextMapId = MapController.sInstance.GetSuccessionNextMapId (isTile, ShopDialog.sInstance.SuccessionInfo [count - 1], ShopDialog.sInstance.SuccessionInfo [count]); 
						}
						else {
							var choices = MapController.sInstance.GetNeighborEmptyMapId (isTile, ShopDialog.sInstance.SuccessionInfo [count]);
							if (choices.Count != 0){
								nextMapId = choices.First ().Value;
							}
						}

						var newObject = GameController.sInstance.ItemReposit ((ItemList)obj.m_ObjectType, obj.TurnFlag, nextMapId);
						GameCamera.MoveHighSpeed (newObject.transform.localPosition, -1);
					}
				}
			}
		}
	}

	/// <summary>
	/// Plays the tap reaction on a hit Character. The name plate is shown at the given position
	/// only in states AccessoryUtil allows.
	/// </summary>
	void TapReactionWhenCharacter (GameObject hitObj, bool isNamePlateEnable, Vector3 position)
	{
		Character chara = hitObj.transform.GetComponent<Character> ();
		if (chara != null) {
			chara.TapReaction ();

			//名前表示するか
			if (AccessoryUtil.IsNamePlateEnableState (chara.State)) {
				UIController.sInstance.NamePlateActiveOn (chara, position);
			}
		}
	}

	/// <summary>
	/// キャラクターをタッチした時の挙動.
	/// </summary>
	/// <param name="chara"></param>
	/// <param name="raycastHit"></param>
	void TouchPhaseBeginCharacter(Character chara, RaycastHit raycastHit)
	{
		m_ObjTouchFlag = true;
		m_HitObj = raycastHit.transform.gameObject;
	}

	/// <summary>
	/// キャラクターの名前表示.
	/// </summary>
	/// <param name="chara"></param>
	/// <param name="hitObject"></param>
	/// <param name="gameCamera"></param>
	/// <param name="uiCamera"></param>
	void ShowCharacterNamePlate(Character chara, GameObject hitObject, Camera gameCamera, Camera uiCamera)
	{
		//ヒットした座標をスクリーン値に変換
		var tmp = gameCamera.WorldToScreenPoint(hitObject.transform.position);
		//スクリーン値をUIカメラの座標に変換
		var worldPoint = uiCamera.ScreenToWorldPoint(tmp);
		//枠の表示位置決定
		var screenPoint = new Vector3(worldPoint.x, (worldPoint.y + (-50.0f * (10.0f / gameCamera.orthographicSize))), -50);
		//UIControllerのNamePlateの表示
		UIController.sInstance.NamePlateActiveOn(chara, screenPoint);
	}

	/// <summary>
	/// Pairs a Transform with its ItemList value.
	/// </summary>
	public class UseItems {
		public Transform Obj { get; set; }
		public ItemList Item { get; set; }
	}
}
