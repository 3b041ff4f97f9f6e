/*
 * Plays a tap animation on every part, then returns all parts to their default clip once the check
 * target stops playing its tap clip. A tap clip's name is the part's default clip name with
 * m_TapActionName appended, so a clip named Idle becomes IdleTap.
 */
using UnityEngine;

public class ClerkCat : MonoBehaviour 
{
	public Animation[]		m_AnimationParts ;
	public string			m_TapActionName = "Tap" ;
	public Animation		m_TapFinishCheckTarget ;

	private bool			m_TapActionFlag ;

	// Use this for initialization
	void	Start ()
	{
	
	}
	
	// Update is called once per frame
	void	Update ()
	{
		if( m_TapActionFlag )
		{
			// Polled every frame; clearing the flag makes the restore run once per tap.
			if( m_TapFinishCheckTarget.IsPlaying( m_TapFinishCheckTarget.clip.name + m_TapActionName ) == false )
			{
				m_TapActionFlag = false ;

				for( int i = 0; i < m_AnimationParts.Length; ++ i )
				{
					m_AnimationParts[i].Play( m_AnimationParts[i].clip.name ) ;
				}
			}
		}
	}

	// この関数がコールされたら、アニメーションを再生し、終了時にIdleモーションを再生する
	public void	TapAction()
	{
		m_TapActionFlag = true ;

		for( int i = 0; i < m_AnimationParts.Length; ++ i )
		{
			m_AnimationParts[i].Play( m_AnimationParts[i].clip.name + m_TapActionName ) ;
		}
	}
}
