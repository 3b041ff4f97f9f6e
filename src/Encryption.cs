using System;
using System.Text;
using Org.BouncyCastle.Crypto.Engines;
using Org.BouncyCastle.Crypto.Modes;
using Org.BouncyCastle.Crypto.Paddings;
using Org.BouncyCastle.Crypto.Parameters;
using UnityEngine;

/// <summary>
/// The game's encryption of user ids in LINE invitation links: Rijndael with a 256-bit block, CBC,
/// PKCS7, with AES's shared key and IV; Base64 text. (.NET's RijndaelManaged, which AES uses, only
/// takes 128-bit blocks.)
/// </summary>
public class Encryption
{
	// AES's shared key and IV (placeholders).
	const string SHARED_KEY = "SHARED_KEY_PLACEHOLDER_32_BYTES_";
	const string SHARED_IV = "SHARED_IV_PLACEHOLDER_32_BYTES__";

	static byte[] _Process(bool encrypt, byte[] input)
	{
		var cipher = new PaddedBufferedBlockCipher(new CbcBlockCipher(new RijndaelEngine(256)), new Pkcs7Padding());
		cipher.Init(encrypt, new ParametersWithIV(new KeyParameter(Encoding.UTF8.GetBytes(SHARED_KEY)), Encoding.UTF8.GetBytes(SHARED_IV)));
		return cipher.DoFinal(input);
	}

	public static string EncryptRJ256(string text)
	{
		return Convert.ToBase64String(_Process(true, Encoding.UTF8.GetBytes(text)));
	}

	/// <summary>
	/// Throws FormatException on text that is not Base64 and InvalidCipherTextException on a wrong
	/// length or padding.
	/// </summary>
	public static string DecryptRJ256(string text)
	{
		return Encoding.UTF8.GetString(_Process(false, Convert.FromBase64String(text)));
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
