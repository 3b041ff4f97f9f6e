/// <summary>
/// Cached answer of /user/myext.
/// </summary>
[System.Serializable]
public class UserMyExtModel : ErrorResponseModel
{
}
