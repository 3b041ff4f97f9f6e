/// <summary>
/// Saves the game on request, once, on the next frame.
/// </summary>
public class AutoSave
{
	public static void SaveWhenNextFrame()
	{
		throw new System.NotImplementedException();
	}
}
