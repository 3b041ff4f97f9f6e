/// <summary>
/// Answer with no content.
/// </summary>
[System.Serializable]
public class EmptyModel : ErrorResponseModel
{
}
