/// <summary>
/// One present of the present box.
/// </summary>
[System.Serializable]
public class PresentDetailModel
{
	public int id;
	public string type;
	public string nm;
	public string count;
	public string text;
}
