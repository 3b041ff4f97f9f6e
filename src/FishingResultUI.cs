using UnityEngine;

/// <summary>
/// The result of a fishing with the rod (the fish caught and its size), shown after the catch in its
/// panel (the object itself stays active, so it registers itself on Awake).
/// </summary>
public class FishingResultUI : MonoBehaviour
{
	public static FishingResultUI _sInstance;

	public static FishingResultUI sInstance
	{
		get { return _sInstance; }
	}

	public GameObject m_Panel;
	public TextMeshHelper m_MainText;

	void Awake()
	{
		_sInstance = this;
	}

	void OnDestroy()
	{
		if (_sInstance == this) _sInstance = null;
	}

	public void Show(ItemList fish)
	{
		if (m_Panel != null) m_Panel.SetActive(true);
		FishingModel.FishRecord record;
		if (m_MainText != null && FishingController.sInstance.m_FishRecordList.TryGetValue(fish.ToString(), out record))
			m_MainText.SetText(GameString.GetString(fish.ToString()) + " " + record.size.ToString("0.0"));
	}

	public void CloseUI()
	{
		if (m_Panel != null) m_Panel.SetActive(false);
	}
}
