/// <summary>
/// Whether the server parameters have been fetched.
/// </summary>
public class ServerParameterLoadState
{
	public static bool m_IsServerRequestSuccess;
}
