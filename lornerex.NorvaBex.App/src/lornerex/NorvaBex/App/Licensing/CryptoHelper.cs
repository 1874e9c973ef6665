/*
 * Encrypts and decrypts streams, byte arrays and strings with AES under a password. The stream
 * methods do the real work, the byte-array overloads wrap them with memory streams, and the text
 * methods add UTF-16 encoding and Base64 on top. Text from EncryptText can therefore only be read
 * back through DecryptText with the same password.
 */
using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace lornerex.NorvaBex.App.Licensing
{
    internal static class CryptoHelper
    {
        private static readonly byte[] Salt = Encoding.ASCII.GetBytes("SALT_PLACEHOLDER");

        internal static void Encrypt(Stream source, Stream destination, string password)
        {
            // The key and IV both come from one PasswordDeriveBytes sequence over the password and
            // the fixed Salt. The first 32 bytes become the AES-256 key and the next 16 become the
            // IV, so Decrypt must draw them in exactly this order to get the same values.
            using var keyGenerator = new PasswordDeriveBytes(password, Salt);
            using var aes = Aes.Create();
            aes.Key = keyGenerator.GetBytes(32);
            aes.IV = keyGenerator.GetBytes(16);

            using var cryptoStream = new CryptoStream(destination, aes.CreateEncryptor(), CryptoStreamMode.Write);
            const int bufferLen = 4096;
            var buffer = new byte[bufferLen];
            int bytesRead;
            // Copies in 4096-byte chunks until Read returns 0, and the last pass writes zero
            // bytes. Disposing cryptoStream when the method ends writes the final padded block and
            // also closes destination.
            do
            {
                bytesRead = source.Read(buffer, 0, bufferLen);
                cryptoStream.Write(buffer, 0, bytesRead);
            } while (bytesRead != 0);
        }

        internal static void Decrypt(Stream source, Stream destination, string password)
        {
            using var keyGenerator = new PasswordDeriveBytes(password, Salt);
            using var aes = Aes.Create();
            aes.Key = keyGenerator.GetBytes(32);
            aes.IV = keyGenerator.GetBytes(16);

            // A wrong password or altered input usually shows up as a CryptographicException when
            // the final padding is checked on disposal.
            using var cryptoStream = new CryptoStream(destination, aes.CreateDecryptor(), CryptoStreamMode.Write);
            const int bufferLen = 4096;
            var buffer = new byte[bufferLen];
            int bytesRead;
            do
            {
                bytesRead = source.Read(buffer, 0, bufferLen);
                cryptoStream.Write(buffer, 0, bytesRead);
            } while (bytesRead != 0);
        }

        internal static byte[] Encrypt(byte[] data, string password)
        {
            using var inputStream = new MemoryStream(data);
            using var outputStream = new MemoryStream();
            Encrypt(inputStream, outputStream, password);
            // ToArray still works after the CryptoStream disposal has closed outputStream.
            return outputStream.ToArray();
        }

        internal static byte[] Decrypt(byte[] data, string password)
        {
            using var inputStream = new MemoryStream(data);
            using var outputStream = new MemoryStream();
            Decrypt(inputStream, outputStream, password);
            return outputStream.ToArray();
        }

        internal static string EncryptText(string plain, string password)
        {
            byte[] data = Encoding.Unicode.GetBytes(plain);
            return Convert.ToBase64String(Encrypt(data, password));
        }

        internal static string DecryptText(string encrypted, string password)
        {
            byte[] data = Convert.FromBase64String(encrypted);
            return Encoding.Unicode.GetString(Decrypt(data, password));
        }
    }
}
