/// <summary>
/// Answer of the achievement reward request.
/// </summary>
[System.Serializable]
public class DepositAchievementModel : ErrorResponseModel
{
}
