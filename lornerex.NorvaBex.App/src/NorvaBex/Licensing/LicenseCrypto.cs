using lornerex.NorvaBex.App.Licensing;

namespace NorvaBex.Licensing;

/// <summary>Encrypts the licence files and offline requests with a password (<see cref="CryptoHelper"/>).</summary>
internal static class LicenseCrypto
{
    public static string Encrypt(string plain, string password) => CryptoHelper.EncryptText(plain, password);

    public static string Decrypt(string encrypted, string password) => CryptoHelper.DecryptText(encrypted, password);
}
