using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The shutter at the bottom of the screen that opens to show the items held: closed, it slides below
/// the screen. The list inside (ShutterNormalManager) and the sort frames may be absent; then only the
/// state changes.
/// </summary>
public class ShutterParentManager : MonoBehaviour
{
	public enum ShutterState
	{
		CLOSE,
		OPEN,
	}

	public enum ShutterType
	{
		NORMAL,
	}

	public static ShutterParentManager sInstance;

	public ShutterState m_ShutterState = ShutterState.CLOSE;
	public Transform[] m_SortFrames = new Transform[0];

	// how far the list may scroll, and whether it slides
	private float m_Limit;
	private bool m_IsSlide = true;

	// where the open shutter stands
	private Vector3 m_OpenPosition;

	void Awake()
	{
		sInstance = this;
		m_OpenPosition = transform.localPosition;
		if (m_SortFrames == null) m_SortFrames = new Transform[0];
	}

	void Start()
	{
		SlideOpen(m_ShutterState == ShutterState.OPEN);
	}

	void SlideOpen(bool open)
	{
		transform.localPosition = open ? m_OpenPosition : m_OpenPosition + Vector3.down * 1000f;
	}

	void OnDestroy()
	{
		if (sInstance == this) sInstance = null;
	}

	/// <summary>
	/// Opens the shutter. cautionItems and holdItems, when given, are the items sorted to the front.
	/// </summary>
	public void AutoOpen(bool afterPermit, ShutterType type, Dictionary<ItemList, int> cautionItems = null, Dictionary<ItemList, int> holdItems = null)
	{
		m_ShutterState = ShutterState.OPEN;
		SlideOpen(true);
		if (ShutterNormalManager.sInstance != null)
			ShutterNormalManager.sInstance.SetInnerShutter(cautionItems, holdItems);
	}

	public void AutoClose(bool afterPermit)
	{
		m_ShutterState = ShutterState.CLOSE;
		// a closed shutter sorts nothing to the front any more
		SetStepSort(false, null, null);
		SlideOpen(false);
		foreach (Transform frame in m_SortFrames)
		{
			if (frame != null) frame.gameObject.SetActive(false);
		}
	}

	public void SetStepSort(bool isSort, Dictionary<ItemList, int> cautionItems, Dictionary<ItemList, int> holdItems)
	{
		if (ShutterNormalManager.sInstance != null)
			ShutterNormalManager.sInstance.SetStepSort(isSort, cautionItems, holdItems);
	}

	/// <summary>
	/// How far the item list may scroll.
	/// </summary>
	public void SetLimit(float limit)
	{
		m_Limit = Mathf.Max(0f, limit);
	}

	public void SetSlideParam(bool isSlide)
	{
		m_IsSlide = isSlide;
	}
}
