/*
 * Encrypts a string with TripleDES and returns the ciphertext as Base64, and Decrypt reverses that
 * for a Base64 input. Both methods cut the same key and IV out of the public key blob of the
 * assembly that holds this class, so a value only decrypts under a build that carries the same
 * public key. Text is handled as UTF-16, and a null input is treated as an empty string.
 */
using System;
using System.IO;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Security.Cryptography;
using System.Text;

namespace Devart.Cryptography
{
  internal static class PasswordServices
  {
    [MethodImpl(MethodImplOptions.NoInlining)]
    internal static string Encrypt(string password)
    {
      TripleDES tripleDES = TripleDES.Create();

      byte[] key = typeof(PasswordServices).Assembly.GetName().GetPublicKey();

      byte[] rgbKey = new byte[24];
      // The key is bytes 80 to 103 of the blob and the IV bytes 100 to 107, so Array.Copy throws
      // unless the blob has at least 108 bytes.
      Array.Copy(key, 80, rgbKey, 0, 24);

      byte[] rgbIV = new byte[8];
      Array.Copy(key, 100, rgbIV, 0, 8);

      ICryptoTransform iCryptoTransform = tripleDES.CreateEncryptor(rgbKey, rgbIV);
      MemoryStream memoryStream = new MemoryStream();
      CryptoStream cryptoStream = new CryptoStream(memoryStream, iCryptoTransform, CryptoStreamMode.Write);

      byte[] data = Encoding.Unicode.GetBytes(password ?? string.Empty);
      cryptoStream.Write(data, 0, data.Length);
      // FlushFinalBlock pads the last block, so the output is a whole number of 8-byte blocks;
      // "ab" is 4 UTF-16 bytes, padded to 8, which Base64 turns into 12 characters.
      cryptoStream.FlushFinalBlock();

      byte[] encrypted = new byte[memoryStream.Length];
      memoryStream.Position = 0;
      memoryStream.Read(encrypted, 0, encrypted.Length);

      memoryStream.Dispose();
      cryptoStream.Dispose();
      iCryptoTransform.Dispose();

      string result = Convert.ToBase64String(encrypted);
      return result;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    internal static string Decrypt(string value)
    {
      byte[] bytes = Convert.FromBase64String(value ?? string.Empty);

      TripleDES tripleDES = TripleDES.Create();

      byte[] key = typeof(PasswordServices).Assembly.GetName().GetPublicKey();

      byte[] rgbKey = new byte[24];
      Array.Copy(key, 80, rgbKey, 0, 24);

      byte[] rgbIV = new byte[8];
      Array.Copy(key, 100, rgbIV, 0, 8);

      ICryptoTransform iCryptoTransform = tripleDES.CreateDecryptor(rgbKey, rgbIV);
      MemoryStream inMemoryStream = new MemoryStream();

      inMemoryStream.Write(bytes, 0, bytes.Length);
      inMemoryStream.Position = 0;

      CryptoStream inCryptoStream = new CryptoStream(inMemoryStream, iCryptoTransform, CryptoStreamMode.Read);
      // Decryption strips the padding, so the plaintext is never longer than the ciphertext and
      // this buffer is large enough; the loop reads until the stream returns 0.
      byte[] decrypted = new byte[bytes.Length * 2];
      int length = 0;
      int read;
      while ((read = inCryptoStream.Read(decrypted, length, decrypted.Length - length)) > 0)
        length += read;

      inMemoryStream.Dispose();
      inCryptoStream.Dispose();
      iCryptoTransform.Dispose();

      string result = Encoding.Unicode.GetString(decrypted, 0, length);
      return result;
    }
  }
}
