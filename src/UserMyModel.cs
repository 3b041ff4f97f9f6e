/// <summary>
/// Cached answer of /user/my.
/// </summary>
[System.Serializable]
public class UserMyModel
{
}
