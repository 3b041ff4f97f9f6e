/*
 * Bobs the ship sprite. m_DeltaTime rises by 0.01 per frame to 1 and then falls back to 0, and the
 * y offset is lerped between 0 and 0.2, so one cycle takes about 200 frames.
 */
using UnityEngine;

public class ShipAnimation : MonoBehaviour {

	public exSprite m_Ship;

	private bool m_DownFlag;
	private float m_DeltaTime;

	// Use this for initialization
	void Start ()
	{

	}

	// Update is called once per frame
	void Update ()
	{
		IdlingAnimation();
	}

	private void IdlingAnimation()
	{
		if (m_DeltaTime < 1.0f && !m_DownFlag)
		{
			m_DeltaTime += 0.01f;
		}
		else if (m_DeltaTime > 0.0f)
		{
			m_DownFlag = true;
			m_DeltaTime -= 0.01f;
		}
		else
		{
			m_DownFlag = false;
		}
		
		m_Ship.offset = Vector2.Lerp(Vector2.zero, new Vector2(0, 0.2f), m_DeltaTime);
	}
}
