/// <summary>
/// Whether the server parameters have been fetched, and the last fetched ones.
/// </summary>
public class ServerParameterLoadState
{
	public static bool m_IsServerRequestSuccess;

	public static ServerParameterModel m_Parameters;
}
