using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The route choice of the fishery (UIController.m_FisheryPopUp): one line per route of the boat in
/// use with its time and crew; a "FISHERYMAPn" button sends the boat out on that route.
/// </summary>
public class FisheryBoatDialog : DialogBase
{
	/// <summary>
	/// The popup of the UI (it is inactive, so it has no Awake to register itself).
	/// </summary>
	public static new FisheryBoatDialog sInstance
	{
		get { return UIController.sInstance.m_FisheryPopUp.GetComponent<FisheryBoatDialog>(); }
	}

	public TextMeshHelper m_MainText;

	public void SetDialog(bool isOpen)
	{
		gameObject.SetActive(isOpen);
		if (!isOpen || m_MainText == null) return;
		List<string> lines = new List<string>();
		foreach (KeyValuePair<string, FisheryModel.RouteInfo> route in FisheryController.sInstance.m_RouteListIndexSorted)
		{
			FisheryRouteParam.Param param = FisheryController.sInstance.GetRouteParamByRouteName(GameController.GetItemNameByName(route.Key));
			if (param == null) continue;
			lines.Add(string.Format(GameString.GetString("FISHERY_ROUTE_LINE"), GameString.GetString(route.Key), GameController.sInstance.ConvertTimer(param.FisheryTime), param.NeedPeople));
		}
		m_MainText.SetText(string.Join("\n", lines.ToArray()));
	}

	public void CloseUI()
	{
		gameObject.SetActive(false);
	}

	public override void ButtonReleased(ButtonManager iButton)
	{
		string button = iButton.name;
		if (button.StartsWith("FISHERYMAP"))
		{
			ItemList route = GameController.GetItemNameByName(button);
			CloseUI();
			FisheryManager.sInstance.StartFishing(route);
		}
		else if (button == "CloseButton")
		{
			CloseUI();
		}
	}
}
