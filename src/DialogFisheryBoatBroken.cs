using UnityEngine;

/// <summary>
/// The fishing boat in use needs repair ("DialogFisheryBoatBroken"); "RepairButton" starts the repair.
/// </summary>
public class DialogFisheryBoatBroken : DialogBase
{
	public TextMeshHelper m_MainText;

	private System.Action m_Callback;

	public void SetUp()
	{
		m_MainText.SetText(string.Format(GameString.GetString("CAUTION11"), GameString.GetString(FisheryController.sInstance.m_UsingBoat.ToString())));
	}

	public SoundManager.SE GetSE()
	{
		return SoundManager.SE.NotEnough;
	}

	public override void ButtonReleased(ButtonManager iButton)
	{
		// buttons count only once the dialog is open, so a second tap does not close it twice
		if (GetState() != PanelState.OPENED)
		{
			return;
		}
		// "RepairButton" sends a cat to repair the boat once the dialog has closed
		System.Action act = iButton.name == "RepairButton" ? (System.Action)FisheryManager.StartRepairBoat : m_Callback;
		m_Callback = null;
		UIController.CloseDialog(name, act);
	}

	protected override void FinishClose()
	{
		gameObject.SetActive(false);
	}
}
