using UnityEngine;

/// <summary>
/// Hands the fetched server parameters (ServerParameterLoadState) to the event and tuning classes.
/// </summary>
public class ServerParameterController : MonoBehaviour
{
	public static ServerParameterController I;

	private void Awake()
	{
		I = this;
	}

	/// <summary>
	/// Applies the fetched parameters.
	/// </summary>
	public void SetParameters()
	{
		ServerParameterModel parameters = ServerParameterLoadState.m_Parameters;
		if (!ServerParameterLoadState.m_IsServerRequestSuccess || parameters == null)
		{
			return;
		}
		// Events need the event controller; it applies them itself when it starts later.
		if (EventController.sInstance != null)
		{
			EventController.SetServerEventParameters(parameters);
		}
		ExplorerParameterModel.SetServerExplorerParameters(parameters);
		FlowerBedSettingsModel.SetServerFlowerParameters(parameters);
		PKidsParameterModel.SetServerPKidsParameters(parameters);
		OrderShopCatManager.SetLotItemList(parameters);
	}
}
