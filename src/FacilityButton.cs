using UnityEngine;

/// <summary>
/// A menu button of the processing facility UI: the selected one stands out (raised, bigger).
/// </summary>
public class FacilityButton : MonoBehaviour
{
	static readonly Vector3 SELECT_OFFSET = new Vector3(0f, 10f, -1f);
	const float SELECT_SCALE = 1.1f;

	Vector3 m_DefaultPos;
	Vector3 m_DefaultScale = Vector3.one;
	bool m_HasDefault;

	public void ButtonSelect()
	{
		if (!m_HasDefault)
		{
			SetDefaultPos();
		}
		transform.localPosition = m_DefaultPos + SELECT_OFFSET;
		transform.localScale = m_DefaultScale * SELECT_SCALE;
	}

	public void ButtonUnSelect()
	{
		if (!m_HasDefault)
		{
			SetDefaultPos();
		}
		transform.localPosition = m_DefaultPos;
		transform.localScale = m_DefaultScale;
	}

	/// <summary>
	/// Takes the button's place now as its unselected place.
	/// </summary>
	public void SetDefaultPos()
	{
		m_DefaultPos = transform.localPosition;
		m_DefaultScale = transform.localScale;
		m_HasDefault = true;
	}
}
