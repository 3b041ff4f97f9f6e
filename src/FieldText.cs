using UnityEngine;

/// <summary>
/// A short text shown over an object on the field (a price, a caution): it rises a little, fades
/// and is gone.
/// </summary>
public class FieldText : MonoBehaviour
{
	public enum IconType
	{
		COIN,
		RUBY,
	}

	const float LIFE_TIME = 2f;
	const float RISE = 2f;

	/// <summary>
	/// The text (TextMesh, with its TextMeshHelper when there is one).
	/// </summary>
	public TextMesh m_Text;
	public GameObject m_CoinIcon;
	public GameObject m_RubyIcon;

	Vector3 m_Start;
	float m_Time;

	public void SetParam(string text, Color color, IconType iconType, Vector3 position)
	{
		SetText(text, color, position);
		if (m_CoinIcon != null) m_CoinIcon.SetActive(iconType == IconType.COIN);
		if (m_RubyIcon != null) m_RubyIcon.SetActive(iconType == IconType.RUBY);
	}

	/// <summary>
	/// iconCount is the number of icons shown with the text (-1: none).
	/// </summary>
	public void SetParam(string text, Color color, int iconCount, Vector3 position)
	{
		SetText(text, color, position);
		if (m_CoinIcon != null) m_CoinIcon.SetActive(false);
		if (m_RubyIcon != null) m_RubyIcon.SetActive(false);
		// Level cautions show one level icon.
		Transform icon = transform.Find("Icon");
		if (icon != null)
		{
			icon.gameObject.SetActive(iconCount > 0);
		}
	}

	void SetText(string text, Color color, Vector3 position)
	{
		if (m_Text == null)
		{
			m_Text = GetComponentInChildren<TextMesh>();
		}
		if (m_Text != null)
		{
			TextMeshHelper helper = m_Text.GetComponent<TextMeshHelper>();
			if (helper != null)
			{
				helper.SetText(text);
			}
			else
			{
				m_Text.text = text;
			}
			m_Text.color = color;
		}
		transform.position = position;
		m_Start = position;
		m_Time = 0f;
	}

	void Update()
	{
		m_Time += Time.deltaTime;
		transform.position = m_Start + new Vector3(0f, RISE * Mathf.Min(1f, m_Time / LIFE_TIME), 0f);
		if (m_Text != null && m_Time > LIFE_TIME * 0.5f)
		{
			Color c = m_Text.color;
			m_Text.color = new Color(c.r, c.g, c.b, Mathf.Clamp01(2f - 2f * m_Time / LIFE_TIME));
		}
		if (m_Time >= LIFE_TIME)
		{
			Destroy(gameObject);
		}
	}
}
