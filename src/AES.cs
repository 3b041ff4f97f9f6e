/*
 * Encrypts and decrypts strings and byte arrays with Rijndael in CBC mode with PKCS7 padding,
 * using a 256-bit key and a 256-bit block. Each method builds its own cipher. The key comes from
 * the UTF-8 bytes of a key string, and the IV is always the UTF-8 bytes of m_SharedIV, so
 * decryption needs the same key string that was used to encrypt. The string methods wrap the
 * ciphertext in Base64, while the byte methods return raw bytes. An empty key on the string
 * Encrypt, and every DecryptSharedKey call, use m_SharedKey.
 */
using System.IO;
using System.Security.Cryptography;
using System.Text;

public class AES
{
    /// <summary>
    /// Key used when Encrypt gets no key and by DecryptSharedKey; its UTF-8 bytes must match the
    /// 256-bit key size, that is 32 bytes.
    /// </summary>
    static string m_SharedKey = "SHARED_KEY_PLACEHOLDER_32_BYTES_";
    /// <summary>
    /// IV for every call in this class; with a 256-bit block it must also give 32 UTF-8 bytes.
    /// </summary>
    static string m_SharedIV  = "SHARED_IV_PLACEHOLDER_32_BYTES__";

    public static string Encrypt( string baseString, string ckey = "" ) {

        string outString = baseString;
        var cipher = new RijndaelManaged();
        cipher.Padding   = PaddingMode.PKCS7;
        cipher.Mode      = CipherMode.CBC;
        // 128 * 2 = 256 bits for both key and block, so ciphertext is a multiple of 32 bytes: a
        // 5-byte input pads to 32 bytes and Base64-encodes to 44 characters.
        cipher.KeySize   = (int)( 128 * ( 2 ) );
        cipher.BlockSize = (int)( 128 * ( 2 ) );

        byte[] outbuf, inbuf;
        byte[] key = new byte[0], iv = new byte[0];

        // A null ckey is caught here too, so both null and empty fall back to the shared key.
        if ( string.IsNullOrEmpty( ckey ) ) {
            ckey = m_SharedKey;
        }

        key = Encoding.UTF8.GetBytes( ckey );
        iv = Encoding.UTF8.GetBytes( m_SharedIV );

        var encryptor = cipher.CreateEncryptor( key, iv );
        var stream = new MemoryStream();
        var outputStream = new CryptoStream( stream, encryptor, CryptoStreamMode.Write );

        inbuf = Encoding.UTF8.GetBytes( outString );
        outputStream.Write( inbuf, 0, inbuf.Length );
        // FlushFinalBlock writes the padded last block; reading ToArray before it would leave the
        // final block out.
        outputStream.FlushFinalBlock();
        outbuf = stream.ToArray();
        return System.Convert.ToBase64String( outbuf );
    }

    static string DecryptInner( string baseString, string keyHash, bool withGzDecompress = false )
    {
        string outString = baseString;
        var cipher = new RijndaelManaged();

        cipher.Padding   = PaddingMode.PKCS7;
        cipher.Mode      = CipherMode.CBC;
        cipher.KeySize   = (int)( 128 * ( 2 ) );
        cipher.BlockSize = (int)( 128 * ( 2 ) );

        byte[] key = new byte[0], iv = new byte[0];

        key = Encoding.UTF8.GetBytes( keyHash );
        iv = Encoding.UTF8.GetBytes( m_SharedIV );

        var encryptor = cipher.CreateDecryptor( key, iv );

        // The input must be valid Base64, otherwise FromBase64String throws FormatException before
        // any decryption.
        byte[] destBytes = System.Convert.FromBase64String( outString );

        // Removing padding never makes the plaintext longer than the ciphertext, so a buffer of
        // the ciphertext length always suffices; the loop reads until Read returns 0 and Resize
        // trims the buffer to the real length.
        byte[] outbuf = new byte[destBytes.Length];

        var stream = new MemoryStream( destBytes );
        var outputStream = new CryptoStream( stream, encryptor, CryptoStreamMode.Read );
        int total = 0, read;
        while ( ( read = outputStream.Read( outbuf, total, outbuf.Length - total ) ) > 0 ) {
            total += read;
        }
        System.Array.Resize( ref outbuf, total );

        // Inflation runs on the decrypted bytes and before UTF-8 decoding, so it fits data that
        // was compressed first and encrypted second.
        if ( withGzDecompress ) {
            outbuf = GzDecompress( outbuf );
        }

        return System.Text.Encoding.UTF8.GetString( outbuf );
    }

    public static string Decrypt(string baseString, string keyHash, bool withGzDecompress = false)
    {
        return DecryptInner ( baseString, keyHash, withGzDecompress );
    }

    public static string DecryptSharedKey(string baseString, bool withGzDecompress = false)
    {
        return DecryptInner ( baseString, m_SharedKey, withGzDecompress );
    }

    /// <summary>
    /// Inflates zlib-format data with Ionic.Zlib's ZlibStream and returns the unpacked bytes.
    /// </summary>
    public static byte[] GzDecompress(byte[] gzEncrypted)
    {
        var unpackedBytes = Ionic.Zlib.ZlibStream.UncompressBuffer( gzEncrypted );
        return unpackedBytes;
    }

    /// <summary>
    /// Byte counterpart of the string Encrypt: the cipher setup is the same, but there is no
    /// default key and no Base64, so ckey must be supplied.
    /// </summary>
    public static byte[] Encrypt( byte[] baseBytes, string ckey )
    {
        var cipher = new RijndaelManaged();
        cipher.Padding   = PaddingMode.PKCS7;
        cipher.Mode      = CipherMode.CBC;
        cipher.KeySize   = (int)( 128 * ( 2 ) );
        cipher.BlockSize = (int)( 128 * ( 2 ) );

        byte[] key       = Encoding.UTF8.GetBytes( ckey );
        byte[] iv        = Encoding.UTF8.GetBytes( m_SharedIV );

        var encryptor = cipher.CreateEncryptor( key, iv );

        byte[] encryptedData;
        using ( var stream = new MemoryStream() )
        {
            using ( var cryptStream = new CryptoStream( stream, encryptor, CryptoStreamMode.Write ) )
            {
                cryptStream.Write( baseBytes, 0, baseBytes.Length );
                cryptStream.FlushFinalBlock();
                // ToArray is read after FlushFinalBlock and while the streams are still open, so
                // the padded final block is included.
                encryptedData = stream.ToArray();
            }
        }

        return encryptedData;
    }

    /// <summary>
    /// Reverses the byte Encrypt when given the same key, using the same buffer-and-trim read loop
    /// as DecryptInner but with no decompression step.
    /// </summary>
    public static byte[] Decrypt(byte[] encryptedBytes, string cKey) {
        byte[] tempRetBytes;

        var cipher = new RijndaelManaged();

        cipher.Padding   = PaddingMode.PKCS7;
        cipher.Mode      = CipherMode.CBC;
        cipher.KeySize   = (int)( 128 * ( 2 ) );
        cipher.BlockSize = (int)( 128 * ( 2 ) );

        byte[] key = Encoding.UTF8.GetBytes( cKey );
        byte[] iv = Encoding.UTF8.GetBytes( m_SharedIV );

        var encryptor = cipher.CreateDecryptor( key, iv );
        tempRetBytes = new byte[encryptedBytes.Length];

        using ( var stream = new MemoryStream( encryptedBytes ) )
        {
            using ( var cryptStream = new CryptoStream( stream, encryptor, CryptoStreamMode.Read ) )
            {
                int total = 0, read;
                while ( ( read = cryptStream.Read( tempRetBytes, total, tempRetBytes.Length - total ) ) > 0 ) {
                    total += read;
                }
                System.Array.Resize( ref tempRetBytes, total );
            }
        }

        return tempRetBytes;
    }
}
