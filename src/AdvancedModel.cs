/// <summary>
/// Answer of the advanced-account status request.
/// </summary>
[System.Serializable]
public class AdvancedModel : ErrorResponseModel
{
	public AdvancedModel.GuestUser guestUser;
	public bool isNotOpen;

	/// <summary>
	/// The guest account tied to this device, if any.
	/// </summary>
	[System.Serializable]
	public class GuestUser
	{
		public int userId;
	}
}
