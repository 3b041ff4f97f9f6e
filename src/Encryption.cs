using System;
using UnityEngine;

/// <summary>
/// The game's encryption of user ids in LINE invitation links (Rijndael 256, by AES with its shared
/// key), Base64 text.
/// </summary>
public class Encryption
{
	public static string EncryptRJ256(string text)
	{
		return AES.Encrypt(text);
	}

	public static string DecryptRJ256(string text)
	{
		// The decrypted buffer keeps the cipher text's length: the padding bytes are zeros.
		return AES.DecryptSharedKey(text).TrimEnd('\0');
	}

	/// <summary>
	/// Logs text encrypted and decrypted again, to check the round trip.
	/// </summary>
	public static void EncryptionCheck(string text)
	{
		string encrypted = EncryptRJ256(text);
		string decrypted = DecryptRJ256(encrypted);
		Debug.Log("[Encryption] " + text + " -> " + encrypted + " -> " + decrypted + (decrypted == text ? " (same)" : " (DIFFERENT)"));
	}
}
