using UnityEngine;

/// <summary>
/// The rod box ("DialogFishingRod"): the rods owned with their uses left; equip one, or send a broken
/// one to repair (one at a time; the repair takes the rod's time, rubies skip it).
/// Buttons: "Rod_<item id>" selects a rod, "EquipButton", "RepairButton", "SkipButton", "CloseButton".
/// </summary>
public class FishingRodDialog : DialogBase
{
	public static FishingRodDialog _sInstance;

	public static new FishingRodDialog sInstance
	{
		get { return _sInstance; }
	}

	public TextMeshHelper m_MainText;

	private ItemList m_SelectedRod = ItemList.NONE;

	void OnEnable()
	{
		_sInstance = this;
		m_SelectedRod = FishingController.GetEquipRod();
		UpdateText();
	}

	void OnDisable()
	{
		if (_sInstance == this) _sInstance = null;
	}

	public void CloseUI()
	{
		UIController.CloseDialog(name);
	}

	public ItemList GetSelectedRod()
	{
		return m_SelectedRod;
	}

	/// <summary>
	/// Seconds left of the selected rod's repair (below zero when it is not being repaired).
	/// </summary>
	public long GetDiffTime()
	{
		if (FishingController.GetRepairingRod() != m_SelectedRod) return -1;
		return (long)GetRepairFullTime() - GameController.GetDiffTime(FishingController.GetRepairStartTime());
	}

	public float GetRepairFullTime()
	{
		return FishingController.GetRepairFullTime(m_SelectedRod);
	}

	public void SkipTime(ItemList rod)
	{
		FishingController.FinishRepairRod(rod);
		UpdateText();
	}

	public void SendSkipTimeActionLog(bool isSkipAll, string useRuby, ItemList rod)
	{
		WebRequest.sInstance.sendSkiptimeActionLog(UseRubyType.skiptime_fishingrod.ToString(), rod.ToString(), name, 1, useRuby);
	}

	public override void ButtonReleased(ButtonManager iButton)
	{
		if (GetState() != PanelState.OPENED)
		{
			return;
		}
		string button = iButton.name;
		if (button.StartsWith("Rod_"))
		{
			m_SelectedRod = (ItemList)int.Parse(button.Substring(4));
		}
		else if (button == "EquipButton")
		{
			if (FishingController.GetRodBuyStatus(m_SelectedRod.ToString())) FishingController.EquipRod(m_SelectedRod);
		}
		else if (button == "RepairButton")
		{
			FishingController.StartRepairRod(m_SelectedRod);
		}
		else if (button == "SkipButton")
		{
			// a rod under repair: its time skipped with rubies (DialogUseRuby over the rod box)
			long time = GetDiffTime();
			if (time >= 0) UIController.OpenUseRubyDialog(GameController.getShortageRubyCount(time), gameObject, "skiptime");
		}
		else if (button == "CloseButton")
		{
			CloseUI();
			return;
		}
		UpdateText();
	}

	void UpdateText()
	{
		if (m_MainText == null || FishingController.sInstance == null) return;
		System.Text.StringBuilder text = new System.Text.StringBuilder();
		foreach (var rod in FishingController.sInstance.m_RodList)
		{
			text.Append(GameString.GetString(rod.Key)).Append(' ').Append(rod.Value.count);
			if (rod.Key == FishingController.GetEquipRod().ToString()) text.Append(" *");
			text.Append('\n');
		}
		m_MainText.SetText(text.ToString());
	}

	protected override void FinishClose()
	{
		gameObject.SetActive(false);
	}
}
