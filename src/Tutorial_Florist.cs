using UnityEngine;
using System.Linq;

/// <summary>
/// When the island has a florist (facility 23): the cat shows it and waits for the player to open
/// its menu.
/// </summary>
public class Tutorial_Florist : TutorialSteps<Tutorial_Florist>
{
	public const int FLORIST_FACILITY_ID = 23;

	/// <summary>
	/// Set when the player opens the florist's menu while this tutorial is not done.
	/// </summary>
	public static bool HasOpenFloristMenu;

	public enum StateList
	{
		Speech1,
		OpenFloristMenu,
		Speech2,
	}

	static ProcessingFacilityManager _GetFlorist()
	{
		return FindObjectsOfType<ProcessingFacilityManager>().FirstOrDefault(f => f.m_ProcessingFacilityId == FLORIST_FACILITY_ID);
	}

	public static bool IsTrigger()
	{
		return _GetFlorist() != null;
	}

	public void Speech1()
	{
		Speech(Tutorial.SpeechCatType.CAT, "_FLORIST1");
	}

	public void OpenFloristMenu()
	{
		HasOpenFloristMenu = false;
		ProcessingFacilityManager florist = _GetFlorist();
		if (florist != null)
		{
			ActiveArrowOnField(florist.transform);
		}
		WaitEvent("OpenFloristMenu");
	}

	public void Speech2()
	{
		Speech(Tutorial.SpeechCatType.CAT, "_FLORIST2");
	}

	protected override void Update()
	{
		base.Update();
		if (HasOpenFloristMenu && Fire("OpenFloristMenu"))
		{
			HasOpenFloristMenu = false;
		}
	}
}
