/*
 * Drags an item list vertically inside a clipping area and eases it back into range after release.
 * ButtonPressed stores the mouse-to-list offset, ButtonScrolled moves the list by the mouse's
 * vertical travel from it, and ButtonReleased computes the scroll end and raises the over-scroll
 * flag. While that flag is set, Opened calls OverScrollCheck, which eases the list toward 0 or the
 * end.
 */
using UnityEngine;

public class SiloStrageDialog : DialogBase
{
	public exClipping m_Clipping;
	public GameObject m_ItemList;
	public exSprite m_MeterInner;

	/// <summary>
	/// Mouse position minus the list's local position, taken when a drag starts; subtracting it
	/// from the current mouse gives the list's new y.
	/// </summary>
	private Vector3		m_InitMousePos;
	/// <summary>
	/// Set on release and cleared only when OverScrollCheck finds the list exactly at 0 or at the
	/// scroll end.
	/// </summary>
	private bool		m_isOverScroll;
	private float		m_ScrollerEnd;
	/// <summary>
	/// True between a press and a release; lets ButtonScrolled tell whether the drag offset was
	/// already recorded.
	/// </summary>
	private bool		m_PressFlag;


	#region DIALOG_DELEGATE

	protected override void StartOpen ()
	{

	}

	protected override void Open ()
	{
		//アイテム一覧を最上部に持っていく
		m_ItemList.transform.localPosition = new Vector3( 0.0f, 0.0f, -10.0f );
	}

	protected override void FinishOpen ()
	{

	}

	protected override void Opened()
	{
		CheckTouch();


		//最下層にスクロールされていたら戻す
		if( m_isOverScroll ) {
			OverScrollCheck();
		}

		//他の矩形に触られたらボタン側に依存せずにリセットする
		if( DialogBase.sInstance.m_LastTouchObj != m_ItemList ) {
			OverScrollCheck();
			m_InitMousePos = Input.mousePosition - m_ItemList.transform.localPosition;
		}
	}

	protected override void StartClose ()
	{

	}

	protected override void Close ()
	{

	}

	protected override void FinishClose ()
	{
		m_MeterInner.offset = Vector2.zero;
	}
	#endregion

	public void ButtonPressed( ButtonManager iButton )
	{
		m_PressFlag = true;

		switch( iButton.name ) {
		case "ItemList":
			{
				m_InitMousePos = Input.mousePosition - m_ItemList.transform.localPosition;
			}
			break;
		}
	}

	public void ButtonScrolled(ButtonManager iButton)
	{
		switch (iButton.name) {
		case "ItemList":
			{
				if( m_PressFlag ) {
					// New y is the list's start y plus the mouse's vertical travel: a list at 50
					// pressed at mouse y 300 stores 250, and mouse y 340 then gives 90.
					m_ItemList.transform.localPosition = new Vector3( 0.0f, -( m_InitMousePos - Input.mousePosition ).y, -10.0f );
				} else {
					m_InitMousePos = Input.mousePosition - m_ItemList.transform.localPosition;
					m_PressFlag = true;
				}
			}
			break;
		}
	}

	public override void ButtonReleased( ButtonManager iButton )
	{
		m_PressFlag = false;

		switch( iButton.name ) {
			case "CloseButton":
				UIController.CloseDialog( name, null );
				break;
			case "ItemList":
				m_isOverScroll = true;
				// Highest valid y is collider height minus clip height; for example a 600 tall
				// list in a 400 clip gives 200. A list shorter than the clip gives an end of 0.
				m_ScrollerEnd = Mathf.Max( 0.0f, m_ItemList.GetComponent<BoxCollider>().size.y - m_Clipping.height );
				OverScrollCheck();
				break;
		}
	}

	public void Clipping( GameObject clipping )
	{
		// Walks the whole hierarchy below the given object depth first, adding every exPlane it
		// finds to m_Clipping; the root itself isn't checked.
		foreach( Transform child in clipping.transform ) {
			exPlane plane = child.GetComponent<exPlane>();
			if( plane != null ) {
				m_Clipping.AddPlane( plane );
			}
			Clipping( child.gameObject );
		}
	}

	public void OverScrollCheck()
	{
		Vector3 pos = m_ItemList.transform.localPosition;
		if( pos.y < 0 ) {
			// Each call moves 10% of the way back, for example y -50 to -45; within 0.1 of the
			// target the factor 1 snaps it exactly.
			m_ItemList.transform.localPosition = Vector3.Lerp( pos, new Vector3( 0.0f, 0.0f, -10.0f ), ( pos.y > -0.1 ) ? 1 : 0.1f );
		} else if( pos.y > m_ScrollerEnd ) {
			m_ItemList.transform.localPosition = Vector3.Lerp( pos, new Vector3( 0.0f, m_ScrollerEnd, -10.0f ), ( pos.y - m_ScrollerEnd < 0.1 ) ? 1 : 0.1f );
		} else if( m_isOverScroll ) {
			// Exact equality holds after a snap, which is when the over-scroll flag drops.
			if( pos.y == 0 || pos.y == m_ScrollerEnd ) {
				m_isOverScroll = false;
			}
		}
	}

	public override bool IsMoneyEnable() {
		return false;
	}
}
