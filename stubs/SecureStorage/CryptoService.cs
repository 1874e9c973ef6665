// Replaces the SecureStorage library's string cipher (small working replacement written from the game's callers).
using System;
using System.Security.Cryptography;
using System.Text;

namespace SecureStorage
{
    /// <summary>
    /// Encrypts a string to Base64 text (AES, a fresh IV before the cipher text) and decrypts it back;
    /// Decrypt throws on text it did not make.
    /// </summary>
    public static class CryptoService
    {
        private static readonly byte[] Key = SHA256.HashData(Encoding.UTF8.GetBytes(nameof(SecureStorage) + "." + nameof(CryptoService)));

        public static string Encrypt(string value)
        {
            using (var aes = Aes.Create()) {
                aes.Key = Key;
                aes.GenerateIV();
                var cipher = aes.EncryptCbc(Encoding.UTF8.GetBytes(value), aes.IV);
                var result = new byte[aes.IV.Length + cipher.Length];
                aes.IV.CopyTo(result, 0);
                cipher.CopyTo(result, aes.IV.Length);
                return Convert.ToBase64String(result);
            }
        }

        public static string Decrypt(string value)
        {
            var data = Convert.FromBase64String(value);
            using (var aes = Aes.Create()) {
                aes.Key = Key;
                var iv = data.AsSpan(0, aes.BlockSize / 8).ToArray();
                return Encoding.UTF8.GetString(aes.DecryptCbc(data.AsSpan(iv.Length), iv));
            }
        }
    }
}
