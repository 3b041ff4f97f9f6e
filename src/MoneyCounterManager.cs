/*
 * Displays the player's money on a text mesh. The value either changes at once or counts up over
 * one second. SetMoney chooses the mode: the instant path writes the value now, and the animated
 * path sets a target that Update interpolates toward each frame.
 */
using UnityEngine;

public class MoneyCounterManager : MonoBehaviour {

	public static MoneyCounterManager	sInstance;

	TextMeshHelper	m_MoneyFont;

	bool			m_AnimationFlag;
	int 			m_LastMoneyCount = 0;
	int 			m_TargetMoneyCount = 0;
	float			m_Timer;
    
	// Use this for initialization
	void Awake () {
	
		sInstance = this;
	}

    void Start()
    {
        m_MoneyFont = GetComponent<TextMeshHelper>();

        //起動時のお金のテキスト設定
        m_LastMoneyCount = PlayerController.GetMoney();
        SetMoneyText(m_LastMoneyCount.ToString());
    }
	
	// Update is called once per frame
	void Update () 
	{
		if(m_AnimationFlag == true)
		{
			Animate();
		}
	}

	void	Animate()
	{
		m_Timer += Time.deltaTime;
		
		// Linear interpolation over one second: last 100, target 300 and timer 0.5 show 100 + 200
		// * 0.5 = 200.
		m_MoneyFont.SetText((m_LastMoneyCount + (int)((m_TargetMoneyCount - m_LastMoneyCount)*m_Timer)).ToString());

		if(m_Timer > 1.0f)
		{
			// The final value goes through SetMoneyText, so the character size is adjusted only
			// when the animation ends.
			SetMoneyText(m_TargetMoneyCount.ToString());
			m_LastMoneyCount = m_TargetMoneyCount;
			m_Timer = 0.0f;
			m_AnimationFlag = false;
		}
	}

	public void	SetMoney(bool isAnimate = false)
	{
		m_AnimationFlag = isAnimate;

		if(m_AnimationFlag == true)
		{
			// Both branches read GetDummyMoney, while Start reads GetMoney.
			m_TargetMoneyCount = PlayerController.GetDummyMoney();
		}
		else
		{
			m_LastMoneyCount = PlayerController.GetDummyMoney();
			SetMoneyText(m_LastMoneyCount.ToString());
		}
	}

    private void SetMoneyText(string moneyCount)
    {
        // Up to six characters use size 10 and longer strings use 8; for example, "1234567" gets
        // 8.
        m_MoneyFont.GetComponent<TextMesh>().characterSize = 
            (moneyCount.Length <= 6 ? 10f : 8f);
        m_MoneyFont.SetText(moneyCount);
    }
}
