using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The shutter at the bottom of the screen that opens to show the items held.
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
	public Transform[] m_SortFrames;

	/// <summary>
	/// Opens the shutter. cautionItems and holdItems, when given, are the items sorted to the front.
	/// </summary>
	public void AutoOpen(bool afterPermit, ShutterType type, Dictionary<ItemList, int> cautionItems = null, Dictionary<ItemList, int> holdItems = null)
	{
		throw new System.NotImplementedException();
	}

	public void AutoClose(bool afterPermit)
	{
		throw new System.NotImplementedException();
	}

	public void SetStepSort(bool isSort, Dictionary<ItemList, int> cautionItems, Dictionary<ItemList, int> holdItems)
	{
		throw new System.NotImplementedException();
	}

	/// <summary>
	/// How far the item list may scroll.
	/// </summary>
	public void SetLimit(float limit)
	{
		throw new System.NotImplementedException();
	}

	public void SetSlideParam(bool isSlide)
	{
		throw new System.NotImplementedException();
	}
}
