/// <summary>
/// Answer of the quick friend permit.
/// </summary>
[System.Serializable]
public class FriendQuickPermitModel : ErrorResponseModel
{
}
