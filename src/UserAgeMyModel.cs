/// <summary>
/// Answer of the user age request.
/// </summary>
[System.Serializable]
public class UserAgeMyModel
{
}
