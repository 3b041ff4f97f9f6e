/*
 * Dialog for changing a character's worn accessories. On open it shows the character's name and
 * current accessories, and fills m_CachedWearingWear, keyed by info name, with what is already
 * worn. The buttons then either commit that cache to the character and close, hand off to the copy
 * dialog while hiding this one, or clear the cache, close and open the shop.
 */
using System.Linq;
using UnityEngine;

public class AccessoryClosetDialog : AccessoryDialogBase {
	protected override void StartOpen() {
		base.StartOpen();

		m_CharacterName.text = m_GameCharacter.m_NName;

		// ボディを見せたい
		m_UICharacterAccessory.SetAccessories(m_GameCharacterAccessory.GetAccessoryPrefabList(), false);

		foreach (Accessory acc in m_GameCharacterAccessory.GetAccessoryList()) {
			WearAccessoryInfo info = AccessoryUtil.GetWearAccessoryInfo(acc);
			// Accessories without wear info are skipped, and a name already cached keeps its
			// earlier entry.
			if (info != null && !m_CachedWearingWear.ContainsKey(info.name)) {
				m_CachedWearingWear.Add(info.name, info);
			}
		}
	}

	protected override void FinishClose() {
		base.FinishClose();
		UIController.sInstance.HideUINamePlate();
	}

	protected override void ReloadAssortment() {
	}

	protected override void LoadRegisteredWearAccessoryInfo() {
		// 不要
		m_RegisteredRecommendParts.Clear();
		m_RegisteredHeadParts.Clear();
		m_RegisteredFaceParts.Clear();
		m_RegisteredBodyParts.Clear();
	}

	public override void ButtonReleased(ButtonManager iButton) {
		// ボタンを押したことの効果音は鳴らさない

		// ボタンごとの処理
		base.ButtonReleased(iButton);

		if (iButton.name == "ChangeButton") {
			// 変更
			SetAccessoryToGameCharacter(m_CachedWearingWear.Values.ToList());

			UIController.CloseDialog(this.name, null);
		} else if (iButton.name == "CopyButton") {
			// コピー
			UIController.sInstance.OpenDialogAccessoryCopy(this);
			TouchController.m_TouchableFlag = true;		// ここで一度初期化する
			// The dialog is only deactivated, not closed, so it and its cache stay alive for the
			// copy dialog it was passed to.
			this.gameObject.SetActive(false);
		} else if (iButton.name == "AnchorButton_Shop") {
			// 「アクセサリーを買いに行く」
			// キャッシュを消して閉じる
			// その瞬間に OpenDialogAccessoryClosetting() で開かれるのでキャッシュ不要
			m_CachedWearingWear.Clear();
			UIController.CloseDialog(this.name, null);

			// アクセサリーショップへ
			UIController.OpenDialogAccessoryShop(m_GameCharacter);
		}
	}

	public override bool IsMoneyEnable(){
		return true;
	}
	public override bool IsBackgroundEnable(){
		return false;
	}
}
