/*
 * Plays each part's tap animation, named as the part's clip name plus m_TapActionName. Once the
 * check target's tap clip stops, every part goes back to its base clip.
 */
using UnityEngine;

public class Akindo : MonoBehaviour {

    public Animation[] m_AnimationParts;
    public Animation m_TapFinishCheckTarget;
    public string m_TapActionName = "Tap";
    private bool m_TapActionFlag = false;

	void Start () {
	
	}
	
	void Update () {
	    // Polled every frame; the target's tap clip name is built the same way as the parts'.
	    if (m_TapActionFlag && !m_TapFinishCheckTarget.IsPlaying(m_TapFinishCheckTarget.clip.name + m_TapActionName))
        {
            m_TapActionFlag = false;
            for (int i = 0; i < m_AnimationParts.Length; i++)
            {
                m_AnimationParts[i].Play(m_AnimationParts[i].clip.name);
            }
        }
	}

    public void TapAction()
    {
        m_TapActionFlag = true;
        for (int i = 0; i < m_AnimationParts.Length; i++)
        {
            m_AnimationParts[i].Play(m_AnimationParts[i].clip.name + m_TapActionName);
        }
    }
}
