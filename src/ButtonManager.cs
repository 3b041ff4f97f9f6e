/*
 * Turns touch events on this button into callbacks and plays a small scale or bounce animation on
 * its own transform. Each touch callback goes to a registered delegate when one is set; otherwise
 * it sends a method name to CallBackClass with SendMessage and may then play a sound.
 * StartAnimation picks a target and a state. Update then steps Press, Release or Poping each frame
 * while m_AnimateFlag is set and m_NonAnimFlag is clear. All three steps share m_Deltatime as
 * their progress, and they interpolate from the scale and position that Start records.
 */
using UnityEngine;

/// <summary>
/// ボタンマネージャー
/// </summary>
public class ButtonManager : MonoBehaviour {
	/// <summary>
	/// ボタンアニメーションの状態
	/// </summary>
	public enum BtnAnimationState {
		NONE = -1,
		PRESSED,
		RELEASED,
		POPING
	}
	
	/// <summary>
	/// 処理されるスクリプトオブジェクト
	/// </summary>
	public GameObject CallBackClass;
	
	/// <summary>
	/// 処理させるメソッド名
	/// </summary>
	public string MethodToInvoke;
	
	/// <summary>
	/// These are the method names sent to CallBackClass on touch move and touch end; an empty
	/// string stops the send.
	/// </summary>
	public string MethodToMoved;
	public string MethodToEnded;
	
	/// <summary>
	/// ボタン自身の移動、スケールを変更するスピード
	/// </summary>
	public float m_ButtonSpeed = 10f;
	
	/// <summary>
	/// デルタタイム
	/// </summary>
	private float m_Deltatime;
	
	/// <summary>
	/// アニメーション再生フラグ
	/// </summary>
	public bool m_AnimateFlag = false;
	/// <summary>
	/// When set, Update skips every animation step even while m_AnimateFlag is true.
	/// </summary>
	public bool m_NonAnimFlag = false;
	
	/// <summary>
	/// ボタンが有効か
	/// </summary>
	public bool ButtonEnable = true;
	
	public BtnAnimationState m_BtnAnimationState = BtnAnimationState.NONE;

	public bool FocusOutIsReleaseFlag = true;

	[SerializeField]
	private CustomButtonAction m_customAction = null;

	public CustomButtonAction CustomAction {
		get {
			return m_customAction;
		}
	}

	// ---------------------------------------------------------------
	// 変数
	// ---------------------------------------------------------------
	/// <summary>
	/// デフォルトの大きさ
	/// </summary>
	Vector3 m_DefaultScale;
	
	/// <summary>
	/// デフォルトの位置
	/// </summary>
	Vector3 m_DefaultOffset;
	
	/// <summary>
	/// 大きさ変更目的地
	/// </summary>
	Vector3 m_TransformedScale;
	
	/// <summary>
	/// 位置変更目的地
	/// </summary>
	Vector3 m_TransformedOffset;

	/// <summary>
	/// ボタンを押した時に呼び出すメソッド
	/// </summary>
	OnButtonPressedDelegate MethodDelegate = null;
	OnButtonTouchedDelegate OnTouchedDelegate = null;

	/// <summary>
	/// Holds the frame of the last handled touch begin or end. It starts far below zero, so the
	/// first call never matches Time.frameCount. Begin and end share it, so an end in the same
	/// frame as a begin is dropped.
	/// </summary>
	private int lastFrame = -124567;

	// ---------------------------------------------------------------
	// 列挙型
	// ---------------------------------------------------------------
	/// <summary>
	/// ボタン効果音
	/// </summary>
	public enum SoundType
	{
		NONE = -1,	// 効果音がない
		TAP,		// タップ：決定音
		CLOSE,		// 閉じる音：決定音
		DECIDE		// 確定音：決定音
	}
	/// <summary>
	/// ボタンの効果音
	/// </summary>
	public SoundType m_SoundType = SoundType.NONE;

	// ---------------------------------------------------------------
	// メソッド
	// ---------------------------------------------------------------
	/// <summary>
	/// デフォルトの大きさを設定する
	/// </summary>
	public void SetDefaultScale( Vector3 s )
	{
		// Start overwrites this with the transform's scale, so a call made before Start has no
		// lasting effect.
		m_DefaultScale = s;
	}
	/// <summary>
	/// 最初のフレームの更新の前に呼び出されます
	/// </summary>
	private void Start()
	{
		m_DefaultScale = transform.localScale;
		m_DefaultOffset = transform.localPosition;
	}
	/// <summary>
	/// フレームごとに呼び出されます。
	/// </summary>
	void Update()
	{
		if( m_AnimateFlag && !m_NonAnimFlag )
		{
			if( m_BtnAnimationState == BtnAnimationState.PRESSED )
			{
				Press();
			}
			else if( m_BtnAnimationState == BtnAnimationState.RELEASED )
			{
				Release();
			}
			else if( m_BtnAnimationState == BtnAnimationState.POPING )
			{
				Poping();
			}
		}
	}
	
	/// <summary>
	/// 指定したスクリプトオブジェクトのメソッドを実行する。
	/// </summary>
	public void InvokeCallBack()
	{
		if (!ButtonEnable) {
			return;
		}
		
		// The delegate is used only when no method name is set; a non-empty MethodToInvoke always
		// takes the SendMessage path. DontRequireReceiver means a missing receiver raises no
		// error.
		if (MethodDelegate != null && (MethodToInvoke == string.Empty || MethodToInvoke == null))
		{
			MethodDelegate(this);
		}
		else if (CallBackClass != null && MethodToInvoke != null && MethodToInvoke != string.Empty)
		{
			CallBackClass.SendMessage( MethodToInvoke, this, SendMessageOptions.DontRequireReceiver );
		}
	}
	public void OnTouchBeganCallBack()
	{
		if( lastFrame == Time.frameCount ) {
			return;
		}
		lastFrame = Time.frameCount;

		if (!ButtonEnable) {
			return;
		}

		// A touch delegate receives begin, move and end alike and plays no sound; sound follows
		// only the SendMessage path.
		if (OnTouchedDelegate != null) {
			OnTouchedDelegate( this );
		}
		else if ( MethodToInvoke == string.Empty  ) {
			return ;
		} else if (CallBackClass != null ) {
			CallBackClass.SendMessage( MethodToInvoke, this, SendMessageOptions.DontRequireReceiver );
			
			// 効果音
			switch (m_SoundType)
			{
			case SoundType.CLOSE:	SoundManager.GetInstance().Play(SoundManager.SE.CommonClose);	break;
			case SoundType.TAP:		SoundManager.GetInstance().Play(SoundManager.SE.CommonTap);		break;
			case SoundType.DECIDE:	SoundManager.GetInstance().Play(SoundManager.SE.CommonDecide);	break;
			case SoundType.NONE:	break;
			default:				SoundManager.GetInstance().Play(SoundManager.SE.CommonTap);		break;
			}
		}
	}

	/// <summary>
	/// Move has no frame guard, so it runs on every call, including several in one frame.
	/// </summary>
	public void OnTouchMoveCallBack()
	{
		if (!ButtonEnable) {
			return;
		}

		if (OnTouchedDelegate != null) {
			OnTouchedDelegate( this );
		}
		else if ( MethodToMoved == string.Empty  ) {
			return ;
		} else if (CallBackClass != null ) {
			CallBackClass.SendMessage( MethodToMoved, this, SendMessageOptions.DontRequireReceiver );
		}
	}

	public void OnTouchEndCallBack()
	{
		if( lastFrame == Time.frameCount ) {
			return;
		}
		lastFrame = Time.frameCount;

		if (!ButtonEnable) {
			return;
		}

		if (OnTouchedDelegate != null) {
			OnTouchedDelegate( this );
		}
		else if ( MethodToEnded == string.Empty ) {
			return ;
		} else if (CallBackClass != null) {
			CallBackClass.SendMessage( MethodToEnded, this, SendMessageOptions.DontRequireReceiver );

			// 効果音
			switch (m_SoundType)
			{
			case SoundType.CLOSE:	SoundManager.GetInstance().Play(SoundManager.SE.CommonClose);	break;
			case SoundType.TAP:		SoundManager.GetInstance().Play(SoundManager.SE.CommonTap);		break;
			case SoundType.DECIDE:	SoundManager.GetInstance().Play(SoundManager.SE.CommonDecide);	break;
			case SoundType.NONE:	break;
			default:				SoundManager.GetInstance().Play(SoundManager.SE.CommonTap);		break;
			}
		}
	}

	/// <summary>
	/// 指定したタイプでボタンアニメーションを再生する
	/// </summary>
	/// <param name="type">Type.</param>
	public void StartAnimation( string type )
	{
		// Press and Release share one target, 90% of the default in x and y with z fixed at 1.
		// Release plays Press backwards, counting m_Deltatime down from where Press left it. An
		// unknown type still sets m_AnimateFlag but leaves the state unchanged.
		m_AnimateFlag = true;
		switch( type )
		{
			case "Press":
				m_TransformedScale = new Vector3( m_DefaultScale.x * 0.9f, m_DefaultScale.y * 0.9f, 1.0f );
				m_BtnAnimationState = BtnAnimationState.PRESSED;
				break;
			case "Release":
				m_TransformedScale = new Vector3( m_DefaultScale.x * 0.9f, m_DefaultScale.y * 0.9f, 1.0f );
				m_BtnAnimationState = BtnAnimationState.RELEASED;
				break;
			case "Poping":
				m_TransformedOffset = new Vector3( m_DefaultOffset.x, m_DefaultOffset.y + 4.0f, 0.0f );
				m_BtnAnimationState = BtnAnimationState.POPING;
				break;
		}
	}
	
	/// <summary>
	/// ボタンをおしこむ
	/// </summary>
	public void Press()
	{
		// Progress grows by m_ButtonSpeed per second, so at the default of 10 the shrink takes
		// about a tenth of a second, and Lerp clamps t at 1. Progress is not reset here, which
		// leaves it at 1 or above for Release to count down from.
		m_Deltatime += Time.deltaTime * m_ButtonSpeed;
		transform.localScale = Vector3.Lerp( m_DefaultScale, m_TransformedScale, m_Deltatime );
		
		if( m_Deltatime >= 1.0f )
		{
			m_AnimateFlag = false;
			m_BtnAnimationState = BtnAnimationState.NONE;
		}
	}
	
	/// <summary>
	/// ボタンをはなす
	/// </summary>
	public void Release()
	{
		m_Deltatime -= Time.deltaTime * m_ButtonSpeed;
		transform.localScale = Vector3.Lerp( m_DefaultScale, m_TransformedScale, m_Deltatime );
		if( m_Deltatime <= 0.0f )
		{
			Finish();
		}
	}
	
	/// <summary>
	/// ボタンをはねさせる
	/// </summary>
	public void Poping()
	{
		// Progress steps by a fixed 0.1 per frame, ignoring m_ButtonSpeed. The t passed to Lerp
		// rises to 0.5 and then falls back: a progress of 0.3 gives 0.3, and 0.7 gives 0.5 - 0.2 =
		// 0.3. The peak is therefore half the 4-unit lift, 2 units up.
		m_Deltatime += 0.1f;
		transform.localPosition = Vector3.Lerp( m_DefaultOffset, m_TransformedOffset, m_Deltatime < 0.5f ? m_Deltatime : 0.5f - (m_Deltatime - 0.5f) );
		if( m_Deltatime >= 1.0f )
		{
			Finish();
		}
	}
	
	/// <summary>
	/// アニメーション終了
	/// </summary>
	public void Finish()
	{
		m_AnimateFlag = false;
		m_BtnAnimationState = BtnAnimationState.NONE;
		m_Deltatime = 0.0f;
	}
	
	public void SetEnableCollider()
	{
		BoxCollider col = this.GetComponent<BoxCollider>();
		col.enabled = true;
	}
	
	public void SetDisableCollider()
	{
		BoxCollider col = this.GetComponent<BoxCollider>();
		col.enabled = false;
	}
	
	/// <summary>
	/// 指定したGameObjectのパス表記を返す
	/// </summary>
	/// <returns>指定したGameObjectのパス</returns>
	/// <param name="obj">指定するオブジェクト</param>
	public string GetGameObjectPath( GameObject obj )
	{
		// Walks up from the object, prefixing each parent's name, so Btn under Panel under UI
		// gives /UI/Panel/Btn.
		string str = "/" + obj.name;
		while (obj.transform.parent != null) {
			obj = obj.transform.parent.gameObject;
			str = "/" + obj.name + str;
		}
		return str;
	}
}
