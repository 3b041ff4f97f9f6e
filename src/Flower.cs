/// <summary>
/// A flower decoration that a cat comes to water; one cat at a time.
/// </summary>
public class Flower : DecopartsManager
{
	/// <summary>
	/// True while a cat waters the flower.
	/// </summary>
	protected bool m_Using;

	public override bool IsBusy()
	{
		return m_Using;
	}

	public override bool IsAllBusy()
	{
		return m_Using;
	}

	/// <summary>
	/// The cat has finished with the flower; frees it.
	/// </summary>
	public void Finish()
	{
		m_Using = false;
	}
}
