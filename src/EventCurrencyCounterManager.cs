using UnityEngine;

/// <summary>
/// The counter of the running event's currency in the HUD. It counts up or down to a new amount
/// over about one second, as MoneyCounterManager does.
/// </summary>
public class EventCurrencyCounterManager : MonoBehaviour
{
	public static EventCurrencyCounterManager sInstance;

	TextMeshHelper m_CountFont;

	bool m_AnimationFlag;
	int m_LastCount;
	int m_TargetCount;
	float m_Timer;

	void Awake()
	{
		sInstance = this;
		m_CountFont = GetComponent<TextMeshHelper>();
	}

	void OnDestroy()
	{
		if (sInstance == this)
		{
			sInstance = null;
		}
	}

	void Update()
	{
		if (!m_AnimationFlag)
		{
			return;
		}
		m_Timer += Time.deltaTime;
		if (m_Timer > 1f)
		{
			SetEventCurrencyText(m_TargetCount.ToString());
			m_LastCount = m_TargetCount;
			m_Timer = 0f;
			m_AnimationFlag = false;
			return;
		}
		SetEventCurrencyText((m_LastCount + (int)((m_TargetCount - m_LastCount) * m_Timer)).ToString());
	}

	public void SetEventCurrencyText(string text)
	{
		if (m_CountFont == null)
		{
			m_CountFont = GetComponent<TextMeshHelper>();
		}
		if (m_CountFont != null)
		{
			m_CountFont.SetText(text);
		}
		else
		{
			TextMesh mesh = GetComponent<TextMesh>();
			if (mesh != null)
			{
				mesh.text = text;
			}
		}
	}

	/// <summary>
	/// Shows the currency of event id (1: the event's own coins, 2: Funassyi pears, 3: PKids coins).
	/// </summary>
	public void SetEventCurrency(int id, bool animate)
	{
		m_AnimationFlag = animate;
		m_Timer = 0f;
		if (animate)
		{
			m_TargetCount = GetCount(id);
		}
		else
		{
			m_LastCount = GetCount(id);
			SetEventCurrencyText(m_LastCount.ToString());
		}
	}

	/// <summary>
	/// Takes the amount now held as the one the next animation starts from.
	/// </summary>
	public void SetLastCurrencyCount(int id)
	{
		m_LastCount = GetCount(id);
	}

	static int GetCount(int id)
	{
		switch (id)
		{
			case 2:
				return PlayerController.GetItemCount(ItemList.PEARFUNASSYI);
			case 3:
				return PlayerController.GetItemCount(ItemList.PKIDSCOIN);
			default:
				return EventController.GetEventCurrency(id);
		}
	}
}
