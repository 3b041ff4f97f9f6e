/// <summary>
/// Local copy of the answer of one API path.
/// </summary>
public class LocalCache<T>
{
	private string m_Api;

	public LocalCache(string api)
	{
		m_Api = api;
	}
}
