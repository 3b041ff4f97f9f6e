/// <summary>
/// The game's encryption of user ids in LINE invitation links (Rijndael 256).
/// </summary>
public class Encryption
{
	public static string EncryptRJ256(string text)
	{
		throw new System.NotImplementedException();
	}

	public static string DecryptRJ256(string text)
	{
		throw new System.NotImplementedException();
	}

	/// <summary>
	/// Logs text encrypted and decrypted again, to check the round trip.
	/// </summary>
	public static void EncryptionCheck(string text)
	{
		throw new System.NotImplementedException();
	}
}
