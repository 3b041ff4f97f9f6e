/// <summary>
/// A fireworks decoration.
/// </summary>
public class Fireworks : DecopartsManager
{
	/// <summary>
	/// Shows the fireworks as in the shop's preview of a decoration.
	/// </summary>
	public void SetReviewMode()
	{
		throw new System.NotImplementedException();
	}
}
