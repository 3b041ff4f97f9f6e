/// <summary>
/// A pond decoration: ripples spread when it is tapped.
/// </summary>
public class DecoPond : DecopartsManager
{
	public void PlayRipple()
	{
		throw new System.NotImplementedException();
	}
}
