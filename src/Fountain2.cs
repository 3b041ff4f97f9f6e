using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A fountain with move points: a cat jumps from point to point, doing a weighted random action
/// at each (sit, frolic, touch the water) until it reaches an exit point
/// (CharacterState_Decoparts_Fountain2).
/// </summary>
public class Fountain2 : DecopartsManager
{
	public enum ActionType
	{
		Sit,
		Glad,
		Touch,
	}

	/// <summary>
	/// An action. Sit: move vectorParam1 to sit, for floatParam1 to floatParam2 seconds. Glad: move
	/// vectorParam1 (mirrored on the right side), then frolic.
	/// </summary>
	[System.Serializable]
	public class Action
	{
		public ActionType type;
		public Vector3 vectorParam1;
		public float floatParam1;
		public float floatParam2;
	}

	/// <summary>
	/// A point (relative to the fountain) with the weights of the actions (by index in actions)
	/// and of the next points (by index in movePoints).
	/// </summary>
	[System.Serializable]
	public class MovePoint
	{
		public Vector3 point;
		public bool exit;
		public List<int> actionRatios;
		public List<int> moveRatio;
	}

	/// <summary>
	/// movePointIndex: the point the cat starts at.
	/// </summary>
	public class RoutineParam
	{
		public int movePointIndex;
	}

	public Action[] actions;
	public MovePoint[] movePoints;

	/// <summary>
	/// Where cats come to the fountain, and the move point each leads to (relative to it).
	/// </summary>
	[SerializeField] public Vector3[] entryPoints;
	[SerializeField] public int[] entryMovePointIndex;
	/// <summary>
	/// Cats that may play at the fountain at once.
	/// </summary>
	[SerializeField] public int maxUsers = 2;
	/// <summary>
	/// Ripples made on the water (copied at the cat, removed after their time).
	/// </summary>
	[SerializeField] public GameObject touchRipple;
	[SerializeField] public GameObject frolicRipple;
	[SerializeField] public float rippleTime = 1f;

	int m_Users;

	public override Vector3[] GetEntryPoints()
	{
		return RevisionTurn(entryPoints);
	}

	public override bool IsBusy()
	{
		return m_Users > 0;
	}

	public override bool IsAllBusy()
	{
		return m_Users >= maxUsers;
	}

	public override bool IsPlayingAnimation()
	{
		return IsAllBusy();
	}

	public void CreateTouchRipple(Character chara)
	{
		CreateRipple(touchRipple, chara);
	}

	public void CreateFrolicRipple(Character chara)
	{
		CreateRipple(frolicRipple, chara);
	}

	void CreateRipple(GameObject prefab, Character chara)
	{
		if (chara == null)
		{
			return;
		}
		EL_Singleton<SoundManager>.GetInstance().Play(SoundManager.SE.Ripple, -1);
		if (prefab == null)
		{
			return;
		}
		GameObject ripple = (GameObject)Instantiate(prefab);
		ripple.transform.parent = transform.parent;
		ripple.transform.localPosition = chara.transform.localPosition + new Vector3(0f, 0f, 0.01f);
		ripple.SetActive(true);
		Destroy(ripple, rippleTime);
	}

	/// <summary>
	/// The cat has left; frees its place.
	/// </summary>
	public void Finish(RoutineParam param)
	{
		if (m_Users > 0)
		{
			m_Users--;
		}
	}

	protected override DecopartsManager.Param IsUsable(Character chara)
	{
		if (IsAllBusy() || entryPoints == null || movePoints == null || movePoints.Length == 0)
		{
			return null;
		}
		Vector3 charaDist = chara.transform.localPosition - transform.localPosition;
		for (int i = 0; i < entryPoints.Length; i++)
		{
			if ((RevisionTurn(entryPoints[i]) - charaDist).sqrMagnitude > ENTRY_DISTANCE_LIMIT_SQR)
			{
				continue;
			}
			int index = entryMovePointIndex != null && i < entryMovePointIndex.Length ? entryMovePointIndex[i] : 0;
			m_Users++;
			return CreateParam(CharacterState.Decoparts_Fountain2, new RoutineParam { movePointIndex = index });
		}
		return null;
	}
}
