using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Fishing: the fishing level and experience, the rods the player owns, the baits, the fish records
/// and the fishing event.
/// </summary>
public class FishingController : MonoBehaviour
{
	/// <summary>
	/// Settings of the fishing tutorial.
	/// </summary>
	[System.Serializable]
	public class TutorialParam
	{
		/// <summary>
		/// Player level from which the broken fishing point may be repaired.
		/// </summary>
		public int UnlockLevel;
	}

	public static FishingController sInstance;

	public TutorialParam m_TutorialParam;
	public FishingRodParam fishRodParam;
	public FishBaitParam fishBaitParam;
	public FishingPoint m_FishingPoint;
	public int m_FishingLevel;
	/// <summary>
	/// Rods by item name.
	/// </summary>
	public Dictionary<string, FishingModel.RodInfo> m_RodList;
	/// <summary>
	/// Fish caught, by item name.
	/// </summary>
	public Dictionary<string, FishingModel.FishRecord> m_FishRecordList;

	public static int GetLevel()
	{
		throw new System.NotImplementedException();
	}

	public static int GetExp()
	{
		throw new System.NotImplementedException();
	}

	/// <summary>
	/// True once after the fishing level went up.
	/// </summary>
	public static bool GetLvUpFlag()
	{
		throw new System.NotImplementedException();
	}

	public static FishingLevelParam.Param GetFishingLevelParam(int level)
	{
		throw new System.NotImplementedException();
	}

	/// <summary>
	/// Fishing orders the shop line may hold at once.
	/// </summary>
	public static int GetFishingOrderLimit()
	{
		throw new System.NotImplementedException();
	}

	public static FishListParam.InnerClass GetFishParam(ItemList fish)
	{
		throw new System.NotImplementedException();
	}

	public static FishingRodParam.Param GetRodParam(ItemList rod)
	{
		throw new System.NotImplementedException();
	}

	public static FishBaitParam.Param GetBaitParam(string baitName)
	{
		throw new System.NotImplementedException();
	}

	/// <summary>
	/// True when the bait may be made at the fishing level.
	/// </summary>
	public static bool IsUnlockBait(ItemList bait)
	{
		throw new System.NotImplementedException();
	}

	/// <summary>
	/// True when the player owns the rod.
	/// </summary>
	public static bool GetRodBuyStatus(string rodName)
	{
		throw new System.NotImplementedException();
	}

	public static void BuyRod(string rodName)
	{
		throw new System.NotImplementedException();
	}

	public static void EquipRod(ItemList rod)
	{
		throw new System.NotImplementedException();
	}

	/// <summary>
	/// Uses the rod once (it breaks when its count runs out).
	/// </summary>
	public static void UseFishingRod(string rodName)
	{
		throw new System.NotImplementedException();
	}

	/// <summary>
	/// Stops a fishing under way.
	/// </summary>
	public static void AbortFishing()
	{
		throw new System.NotImplementedException();
	}

	public static Transform GetBaitFactory()
	{
		throw new System.NotImplementedException();
	}

	/// <summary>
	/// The fishing event signboard (null when there is none).
	/// </summary>
	public static Transform GetSignBoard()
	{
		throw new System.NotImplementedException();
	}

	/// <summary>
	/// Moves the camera to the fishing event.
	/// </summary>
	public static void EventMoveCamera()
	{
		throw new System.NotImplementedException();
	}

	/// <summary>
	/// Resets the fishing event data when its version changed.
	/// </summary>
	public static void CheckFishingEventNumber(int version)
	{
		throw new System.NotImplementedException();
	}

	public static FishingModel.Event GetFishingEventModel()
	{
		throw new System.NotImplementedException();
	}

	public static void SetFishingEventModel(FishingModel.Event model)
	{
		throw new System.NotImplementedException();
	}

	/// <summary>
	/// True when the fishing point has been repaired.
	/// </summary>
	public bool HasExtended()
	{
		throw new System.NotImplementedException();
	}

	/// <summary>
	/// Repairs the fishing point and opens fishing.
	/// </summary>
	public void UnlockFishing()
	{
		throw new System.NotImplementedException();
	}

	public void AddExpWithUpdateUI(int exp)
	{
		throw new System.NotImplementedException();
	}

	public void UpdateFishingUI()
	{
		throw new System.NotImplementedException();
	}

	/// <summary>
	/// Shows or hides the default UI around the fishing UI.
	/// </summary>
	public void SetDefaultUIView(bool visible, bool ignoreShutter)
	{
		throw new System.NotImplementedException();
	}

	/// <summary>
	/// Records a fish of size caught by the fishery.
	/// </summary>
	public void SetFisheryFishRecord(FishListParam.InnerClass fish, float size)
	{
		throw new System.NotImplementedException();
	}
}
