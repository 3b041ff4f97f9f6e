/// <summary>
/// A flower decoration that a cat comes to water.
/// </summary>
public class Flower : DecopartsManager
{
	/// <summary>
	/// The cat has finished with the flower; frees it.
	/// </summary>
	public void Finish()
	{
		throw new System.NotImplementedException();
	}
}
