/// <summary>
/// The player's save data, as stored and backed up.
/// </summary>
[System.Serializable]
public class SaveDataModel
{
}
