/*
 * Totals the coin and exp bonuses from the decoration types placed on the map grid and stores them
 * in the two serialized fields. Awake sets a static instance, and CountAddPointDecoparts uses it
 * to trigger a recount from outside. Update also recounts on the frame an object stops being moved
 * through AssistButtons.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class AddPointManager : MonoBehaviour
{
	private static AddPointManager sInstance;

	private bool beforeMoving;

	[SerializeField]
	private float addCoinPoint;

	[SerializeField]
	private float addExpPoint;

	public static float CoinPoint
	{
		get
		{
			return 0f;
		}
	}

	public static float ExpPoint
	{
		get
		{
			return 0f;
		}
	}

	private void Awake()
	{
		AddPointManager.sInstance = this;
	}

	public static void CountAddPointDecoparts()
	{
		if (AddPointManager.sInstance != null)
		{
			AddPointManager.sInstance._UpdateAddPointCount();
		}
	}

	/// <summary>
	/// An object counts as moving while AssistButtons exists and has a target object.
	/// </summary>
	private bool _IsMoving()
	{
		AssistButtons sInstance = AssistButtons.sInstance;
		return sInstance != null && sInstance.TargetObject != null;
	}

	private void Update()
	{
		bool moving = this._IsMoving();
		// Recounts only on the falling edge: moving on the previous frame and not moving now.
		if (this.beforeMoving != moving && !moving)
		{
			this._UpdateAddPointCount();
		}
		this.beforeMoving = moving;
	}

	private void _UpdateAddPointCount()
	{
		float coinPoint = 0f;
		float expPoint = 0f;
		HashSet<int> countedTypes = new HashSet<int>();
		ItemListParam.InnerClass[] param = GameController.sInstance.m_ItemList.Param;
		MapGridController[] array = MapController.m_MapGrid;
		for (int i = 0; i < array.Length; i++)
		{
			MapGridController mapGridController = array[i];
			int m_ObjectType = mapGridController.m_ObjectType;
			if (m_ObjectType >= 0)
			{
				// Skips types outside the item table and types that grant no bonus.
				if (m_ObjectType < param.Length && (param[m_ObjectType].AddExpPoint != 0f || param[m_ObjectType].AddCoinPoint != 0f))
				{
					// Each type counts once, so three tiles of one type add its bonus a single
					// time.
					if (!countedTypes.Contains(m_ObjectType))
					{
						countedTypes.Add(m_ObjectType);
						coinPoint += param[m_ObjectType].AddCoinPoint;
						expPoint += param[m_ObjectType].AddExpPoint;
					}
				}
			}
		}
		this.addCoinPoint = coinPoint;
		this.addExpPoint = expPoint;
	}
}
