using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Creates the island's cats and hands out work: picks free cats near a place and puts them in the
/// state of the job (build, facility, farming, care, explorer, fishery, decorations ...).
/// </summary>
public class CatController : MonoBehaviour
{
	#region cats

	/// <summary>
	/// Creates count cats that walk freely (the player's cats not at work).
	/// </summary>
	public static void CreateFreeCats(int count)
	{
		throw new System.NotImplementedException();
	}

	/// <summary>
	/// Renumbers the cats' ids from 0.
	/// </summary>
	public static void ReductionCharaId()
	{
		throw new System.NotImplementedException();
	}

	public static Cat PurchaseNewCat()
	{
		throw new System.NotImplementedException();
	}

	public static IEnumerable<Character> GetAllCat()
	{
		throw new System.NotImplementedException();
	}

	public static IEnumerable<CharacterAccessoryManager> GetCharacterAccessory(bool freeOnly)
	{
		throw new System.NotImplementedException();
	}

	/// <summary>
	/// Up to count free cats nearest to position, those that pass filter (null: all).
	/// </summary>
	public static Character[] GetNearFreeCat(Vector3 position, int count, System.Func<Character, bool> filter = null, bool sortByDistance = true)
	{
		throw new System.NotImplementedException();
	}

	/// <summary>
	/// Up to count walking free cats nearest to position, leaving out excludes.
	/// </summary>
	public static Character[] GetNearFreeWalkCat(Vector3 position, int count, Character[] excludes, bool sortByDistance = false)
	{
		throw new System.NotImplementedException();
	}

	/// <summary>
	/// True when a cat already works on this item (farming, trees, animals).
	/// </summary>
	public static bool IsAlreadyWorking(ItemList item)
	{
		throw new System.NotImplementedException();
	}

	/// <summary>
	/// True when a cat already works at this object.
	/// </summary>
	public static bool IsAlreadyWorking(GameObject obj)
	{
		throw new System.NotImplementedException();
	}

	#endregion

	#region work

	public static void Build(GameObject obj)
	{
		throw new System.NotImplementedException();
	}

	public static void ResumeBuild(GameObject obj)
	{
		throw new System.NotImplementedException();
	}

	public static void Facility(GameObject obj)
	{
		throw new System.NotImplementedException();
	}

	public static Character ResumeFacility(GameObject obj)
	{
		throw new System.NotImplementedException();
	}

	public static void Amuse(GameObject obj, Character chara)
	{
		throw new System.NotImplementedException();
	}

	public static void CareAnimal(GameObject obj)
	{
		throw new System.NotImplementedException();
	}

	public static void RockDestroy(GameObject obj)
	{
		throw new System.NotImplementedException();
	}

	public static void TreeDestroy(GameObject obj)
	{
		throw new System.NotImplementedException();
	}

	public static Character Explorer(ExplorerManager explorer)
	{
		throw new System.NotImplementedException();
	}

	public static Character ResumeExplorer(ExplorerManager explorer)
	{
		throw new System.NotImplementedException();
	}

	public static void BoatRepair(FisheryManager fishery)
	{
		throw new System.NotImplementedException();
	}

	public static void ResumeBoatRepair(FisheryManager fishery)
	{
		throw new System.NotImplementedException();
	}

	public static void WatchFishery(Character chara, CharacterState_WatchFishery.fl param)
	{
		throw new System.NotImplementedException();
	}

	/// <summary>
	/// Sends free cats to a decoration. call: the player tapped it (else it attracts them by
	/// itself); count 0 takes the decoration's own number.
	/// </summary>
	public static void GotoFreeCatToDecoparts(ObjectManager obj, bool call = true, int count = 0)
	{
		throw new System.NotImplementedException();
	}

	#endregion

	#region debug

	public static void DebugRemoveNeetCat()
	{
		throw new System.NotImplementedException();
	}

	/// <summary>
	/// Makes count free cats (-1: all) jump to position.
	/// </summary>
	public static void JumpFreeCat(int count, Vector3 position)
	{
		throw new System.NotImplementedException();
	}

	#endregion
}
