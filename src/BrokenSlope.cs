/*
 * Each frame, turns the slope sprite opaque white once it is fully transparent and the named
 * tutorial has ended.
 */
using UnityEngine;

public class BrokenSlope : MonoBehaviour {
    [SerializeField]
    private exSprite m_SlopeSprite;

	void Update()
	{
		if(m_SlopeSprite.color.a == 0f && TutorialController.IsTutorialEnd ("FallOfMeteorite")){
			m_SlopeSprite.color = new Color(1,1,1,1);
		}
	}
}
