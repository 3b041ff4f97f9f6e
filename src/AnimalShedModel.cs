/// <summary>
/// Animal shed layout sent by the server.
/// </summary>
[System.Serializable]
public class AnimalShedModel
{
}
