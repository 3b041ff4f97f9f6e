using UnityEngine;

/// <summary>
/// The fishing UI ("UIFishingFight" under UI): the fishing level and experience ("FishingExp"), and
/// the fight gauge shown while a fish is on the line. Its panel objects are optional.
/// </summary>
public class FishingFightUI : MonoBehaviour
{
	public static FishingFightUI sInstance;

	public GameObject m_Panel;
	public GameObject m_FightGauge;
	public TextMeshHelper m_LevelText;
	public TextMeshHelper m_ExpText;

	void Awake()
	{
		sInstance = this;
	}

	void OnDestroy()
	{
		if (sInstance == this) sInstance = null;
	}

	public void OpenUI()
	{
		if (m_Panel != null) m_Panel.SetActive(true);
		if (FishingController.sInstance != null) FishingController.sInstance.UpdateFishingUI();
	}

	public void CloseUI()
	{
		CloseFightGauge();
		if (m_Panel != null) m_Panel.SetActive(false);
	}

	public void OpenFightGauge()
	{
		if (m_FightGauge != null) m_FightGauge.SetActive(true);
	}

	public void CloseFightGauge()
	{
		if (m_FightGauge != null) m_FightGauge.SetActive(false);
	}

	/// <summary>
	/// A bait button of "FishingBaitPopUp" (named after its bait): the popup closes and the rod is cast with it.
	/// </summary>
	void OnTapBait(ButtonManager button)
	{
		UIController.FishingBaitPopUpClose();
		FishingController.sInstance.Cast((ItemList)System.Enum.Parse(typeof(ItemList), button.name));
	}

	/// <summary>
	/// The fishing level and the experience toward the next one.
	/// </summary>
	public void SetLevel(int level, int exp, int nextExp)
	{
		if (m_LevelText != null) m_LevelText.SetText(level.ToString());
		if (m_ExpText != null) m_ExpText.SetText(exp + "/" + nextExp);
	}
}
