using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The fish dictionary ("DialogFishDictionary"): every fish of the fish table, caught ones with their
/// count and new mark, the others unknown. A "Fish_<item id>" button opens the fish's detail.
/// </summary>
public class FishDictionaryDialog : DialogBase
{
	public TextMeshHelper m_MainText;

	/// <summary>
	/// The display size of a fish's sprite, by the fish's item name: bigger fish show bigger.
	/// </summary>
	public static Vector3 GetFishSize(string fishName)
	{
		float scale = 1f;
		ItemListParam.InnerClass item;
		if (GameController.TryGetItemByName(fishName, out item))
		{
			FishListParam.InnerClass fish = FishingController.GetFishParam(item.ObjectName);
			if (fish != null) scale = Mathf.Clamp(0.8f + fish.MaxSize / 100f, 0.8f, 2f);
		}
		return new Vector3(scale, scale, 1f);
	}

	void OnEnable()
	{
		if (m_MainText == null || FishingController.sInstance == null) return;
		List<string> lines = new List<string>();
		foreach (FishListParam.InnerClass fish in GameController.sInstance.m_FishList.Param)
		{
			FishingModel.FishRecord record;
			if (FishingController.sInstance.m_FishRecordList.TryGetValue(fish.Name.ToString(), out record))
				lines.Add(GameString.GetString(fish.Name.ToString()) + " " + record.count + (record.isNew ? " NEW" : ""));
			else
				lines.Add("???");
		}
		m_MainText.SetText(string.Join("\n", lines.ToArray()));
	}

	public override void ButtonReleased(ButtonManager iButton)
	{
		if (GetState() != PanelState.OPENED)
		{
			return;
		}
		if (iButton.name.StartsWith("Fish_"))
		{
			UIController.OpenDialogFishDictionaryDetail((ItemList)int.Parse(iButton.name.Substring(5)));
			return;
		}
		UIController.CloseDialog(name);
	}

	protected override void FinishClose()
	{
		gameObject.SetActive(false);
	}
}
