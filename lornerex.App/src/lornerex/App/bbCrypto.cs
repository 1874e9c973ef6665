/*
 * Offers password-based AES-256-CBC encryption with optional HMAC-SHA256, PBKDF2 password hashing,
 * SHA hashes, RSA-SHA256 signing and verification of raw bytes or of objects serialized to
 * canonical JSON, self-signed certificate creation and a small OID decoder. Encryption, decryption
 * and password hashing derive a 32-byte key with PBKDF2-SHA256 over 600000 iterations from a
 * random 16-byte salt, and keep that salt in their output so the reverse step can derive the same
 * key. The JSON helpers canonize the object and then sign or verify its UTF-8 bytes; their
 * certificate overloads export the key to Base64 and call the string overloads. Many methods are
 * virtual, and the default ones throw PlatformNotSupportedException in the browser.
 */
namespace lornerex.App;

using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using System.Text.Json;
using System.Text.Json.Serialization;
using System.Threading.Tasks;


public class bbCrypto
{
    /// <summary>
    /// False only in the browser, in line with the ThrowIfBrowser checks; a subclass can override
    /// it.
    /// </summary>
    public virtual bool IsSupported => !OperatingSystem.IsBrowser();

    // Konstanty jako v C++
    protected const int DefaultIterations = 600000;
    protected const int KeySize = 32; // 256 bitů
    protected const int SaltSize = 16; // 128 bitů
    protected const int IvSize = 16;  // AES IV
    /// <summary>
    /// Also used as the length of the stored hash in HashPassword and VerifyPassword, where it
    /// equals KeySize (32).
    /// </summary>
    protected const int HmacSize = 32; // SHA256

    protected static void ThrowIfBrowser()
    {
        if (OperatingSystem.IsBrowser())
            throw new PlatformNotSupportedException("Default crypto implementation is not supported in browser. Register Blazor crypto implementation (bbApp.Crypto = new bbCrypto_Blazor(...)).");
    }

    /// <summary>
    /// Šifruje data pomocí AES-256-CBC s PBKDF2 derivací klíče z hesla a volitelným HMAC-SHA256.
    /// </summary>
    /// <remarks>
    /// Struktura výstupu:
    /// <code>[Salt 16 bajtů][IV 16 bajtů][Šifrovaná data][HMAC 32 bajtů]</code>
    /// Pokud <paramref name="withHmac"/> je <c>false</c>, HMAC se do výstupu nepřidá.
    /// <para>
    /// <see cref="Aes256DecryptAsync"/> musí být voláno se stejným <paramref name="withHmac"/>.
    /// </para>
    /// <para>
    /// <b>Dostupnost:</b> Tato metoda není dostupná v Blazor WASM.
    /// </para>
    /// </remarks>
    public virtual Task<byte[]> Aes256EncryptAsync(byte[] data, string password, bool withHmac = true)
    {
        ThrowIfBrowser();

        // A fresh salt and IV on every call, so the same data with the same password gives
        // different output each time.
        byte[] salt = RandomNumberGenerator.GetBytes(SaltSize);
        byte[] iv = RandomNumberGenerator.GetBytes(IvSize);

        // Derive key pomocí PBKDF2
        byte[] key = Rfc2898DeriveBytes.Pbkdf2(
            Encoding.UTF8.GetBytes(password),
            salt,
            DefaultIterations,
            HashAlgorithmName.SHA256,
            KeySize);

        byte[] encrypted;
        using (var aes = Aes.Create())
        {
            aes.Key = key;
            aes.IV = iv;
            // CBC with PKCS7 padding always pads: the ciphertext is the input length rounded up to
            // the next multiple of 16, with a full extra block when the input is already aligned;
            // 10 bytes give 16 and 16 bytes give 32.
            aes.Mode = CipherMode.CBC;
            aes.Padding = PaddingMode.PKCS7;

            using var encryptor = aes.CreateEncryptor();
            encrypted = encryptor.TransformFinalBlock(data, 0, data.Length);
        }

        byte[] result;
        // The HMAC covers only the ciphertext, not the salt or the IV, and is keyed with the same
        // derived key as AES.
        if (withHmac)
        {
            // Přidat HMAC
            byte[] hmacData = ComputeHmac(encrypted, key);
            // Worked layout: 10 input bytes become 16 of ciphertext, so the output is 16 salt + 16
            // IV + 16 + 32 HMAC = 80 bytes, or 48 bytes without the HMAC.
            result = new byte[SaltSize + IvSize + encrypted.Length + HmacSize];
            Buffer.BlockCopy(salt, 0, result, 0, SaltSize);
            Buffer.BlockCopy(iv, 0, result, SaltSize, IvSize);
            Buffer.BlockCopy(encrypted, 0, result, SaltSize + IvSize, encrypted.Length);
            Buffer.BlockCopy(hmacData, 0, result, SaltSize + IvSize + encrypted.Length, HmacSize);
        }
        else
        {
            result = new byte[SaltSize + IvSize + encrypted.Length];
            Buffer.BlockCopy(salt, 0, result, 0, SaltSize);
            Buffer.BlockCopy(iv, 0, result, SaltSize, IvSize);
            Buffer.BlockCopy(encrypted, 0, result, SaltSize + IvSize, encrypted.Length);
        }

        return Task.FromResult(result);
    }

    /// <summary>
    /// Dešifruje data zašifrovaná pomocí <see cref="Aes256EncryptAsync"/>.
    /// </summary>
    /// <remarks>
    /// <paramref name="withHmac"/> musí souhlasit s parametrem použitým při šifrování.
    /// Pokud je HMAC ověřování na <c>true</c> a neshoduje se hash, vyhodí se
    /// <see cref="CryptographicException"/>.
    /// </remarks>
    public virtual Task<byte[]> Aes256DecryptAsync(byte[] data, string password, bool withHmac = true)
    {
        ThrowIfBrowser();

        byte[] salt = new byte[SaltSize];
        byte[] iv = new byte[IvSize];

        // Salt and IV are read at fixed offsets 0 and 16, so the input must have the layout that
        // Aes256EncryptAsync produces.
        Buffer.BlockCopy(data, 0, salt, 0, SaltSize);
        Buffer.BlockCopy(data, SaltSize, iv, 0, IvSize);

        // The ciphertext is whatever remains after the salt, the IV and, when withHmac is set, the
        // trailing 32 bytes; e.g. 80 bytes with HMAC leave 16. A withHmac value other than the one
        // used for encryption splits the data at the wrong place.
        int encryptedLen = withHmac ? data.Length - SaltSize - IvSize - HmacSize : data.Length - SaltSize - IvSize;
        byte[] encryptedData = new byte[encryptedLen];
        Buffer.BlockCopy(data, SaltSize + IvSize, encryptedData, 0, encryptedLen);

        // Derive key
        byte[] key = Rfc2898DeriveBytes.Pbkdf2(
            Encoding.UTF8.GetBytes(password),
            salt,
            DefaultIterations,
            HashAlgorithmName.SHA256,
            KeySize);

        if (withHmac)
        {
            byte[] receivedHmac = new byte[HmacSize];
            Buffer.BlockCopy(data, SaltSize + IvSize + encryptedLen, receivedHmac, 0, HmacSize);

            byte[] computedHmac = ComputeHmac(encryptedData, key);

            // The tag is checked before anything is decrypted, and FixedTimeEquals takes the same
            // time wherever the bytes differ; a mismatch, which a wrong password also causes
            // because it derives a different key, throws CryptographicException.
            if (!CryptographicOperations.FixedTimeEquals(receivedHmac, computedHmac))
                throw new CryptographicException("HMAC verification failed");
        }

        using var aes = Aes.Create();
        aes.Key = key;
        aes.IV = iv;
        aes.Mode = CipherMode.CBC;
        aes.Padding = PaddingMode.PKCS7;

        using var decryptor = aes.CreateDecryptor();
        // PKCS7 padding is removed here; without the HMAC, a wrong password shows up only if that
        // padding turns out invalid.
        return Task.FromResult(decryptor.TransformFinalBlock(encryptedData, 0, encryptedData.Length));
    }

    // Pohodlné Base64 varianty
    public async Task<string> Aes256EncryptStringAsync(string data, string password, bool withHmac = true)
    {
        // The text is encoded as UTF-16 (Encoding.Unicode) while the password is UTF-8, so the
        // result must be decrypted with Aes256DecryptStringAsync, which decodes the same way.
        byte[] plaintext = Encoding.Unicode.GetBytes(data);
        byte[] encrypted = await Aes256EncryptAsync(plaintext, password, withHmac);
        return Convert.ToBase64String(encrypted);
    }

    public async Task<string> Aes256DecryptStringAsync(string data, string password, bool withHmac = true)
    {
        // Expects the Base64 produced by Aes256EncryptStringAsync; text that is not Base64 throws
        // FormatException.
        byte[] encrypted = Convert.FromBase64String(data);
        byte[] decrypted = await Aes256DecryptAsync(encrypted, password, withHmac);
        return Encoding.Unicode.GetString(decrypted);
    }

    // Hashování (pro kompatibilitu s C++ SHA1)
    public virtual string Sha1ToHex(byte[] data) => Convert.ToHexString(SHA1.HashData(data));
    /// <summary>
    /// Null or empty text gives an empty string rather than the hash of zero bytes; unlike the
    /// SHA-256 and HMAC methods, neither SHA-1 helper checks the platform.
    /// </summary>
    public virtual string Sha1ToBase64(string text)
    {
        if (string.IsNullOrEmpty(text)) return "";
        // Hashes the UTF-16 bytes of the text, so the same text hashed as UTF-8 gives a different
        // value.
        return Convert.ToBase64String(SHA1.HashData(Encoding.Unicode.GetBytes(text)));
    }
    public virtual Task<byte[]> Sha256Async(byte[] data)
    {
        ThrowIfBrowser();
        return Task.FromResult(SHA256.HashData(data));
    }

    /// <summary>
    /// Vypočítá HMAC-SHA256 dat pomocí zadaného klíče.
    /// </summary>
    public virtual Task<byte[]> HmacSha256Async(byte[] data, byte[] key)
    {
        ThrowIfBrowser();
        return Task.FromResult(HMACSHA256.HashData(key, data));
    }

    // --- Pomocné metody ---

    /// <summary>
    /// Vypočítá HMAC-SHA256.
    /// </summary>
    /// <returns>32-bajtový HMAC.</returns>
    private static byte[] ComputeHmac(byte[] data, byte[] key)
    {
        // Key comes first and data second; the 32-byte result is what the encryption layout
        // appends.
        return HMACSHA256.HashData(key, data);
    }

    // Sdílené options pro Canonize — instance se nevytvářejí v hot path.
    private static readonly JsonSerializerOptions CanonOptions = new()
    {
        WriteIndented = false,
        PropertyNamingPolicy = JsonNamingPolicy.CamelCase,
        PropertyNameCaseInsensitive = true,
        DefaultIgnoreCondition = JsonIgnoreCondition.Never // Zajísťuje stejný JSON - je potřeba pro kryptografické signování
    };

    // Canonize - serializace s deterministickým pořadím klíčů
    private static string CanonizeObject(object obj)
    {
        // Serializes with camelCase names and without omitting any property, then parses the text
        // back so the keys can be reordered.
        string json = JsonSerializer.Serialize(obj, CanonOptions);
        using JsonDocument doc = JsonDocument.Parse(json);
        return SerializeJsonElement(doc.RootElement);
    }

    private static string SerializeJsonElement(JsonElement element)
    {
        // A root that is not an object is returned exactly as serialized, without visiting
        // anything nested inside it.
        if (element.ValueKind != JsonValueKind.Object)
            return element.GetRawText();

        using var stream = new System.IO.MemoryStream();
        using var writer = new Utf8JsonWriter(stream);
        WriteJsonElement(writer, element);
        writer.Flush();
        return Encoding.UTF8.GetString(stream.ToArray());
    }

    private static void WriteJsonElement(Utf8JsonWriter writer, JsonElement element)
    {
        switch (element.ValueKind)
        {
            case JsonValueKind.Object:
                writer.WriteStartObject();
                // Properties are sorted by name with the default string comparer at every level;
                // e.g. {"b":1,"a":{"d":2,"c":3}} becomes {"a":{"c":3,"d":2},"b":1}. Array elements
                // keep their order.
                foreach (JsonProperty prop in element.EnumerateObject().OrderBy(p => p.Name))
                {
                    writer.WritePropertyName(prop.Name);
                    WriteJsonElement(writer, prop.Value);
                }
                writer.WriteEndObject();
                break;

            case JsonValueKind.Array:
                writer.WriteStartArray();
                foreach (JsonElement item in element.EnumerateArray())
                    WriteJsonElement(writer, item);
                writer.WriteEndArray();
                break;

            case JsonValueKind.String:
                writer.WriteStringValue(element.GetString());
                break;

            case JsonValueKind.Number:
                // Numbers are written again from their decimal value instead of copied as raw
                // text; a number that does not fit in decimal makes GetDecimal throw.
                writer.WriteNumberValue(element.GetDecimal());
                break;

            case JsonValueKind.True:
                writer.WriteBooleanValue(true);
                break;

            case JsonValueKind.False:
                writer.WriteBooleanValue(false);
                break;

            case JsonValueKind.Null:
                writer.WriteNullValue();
                break;
        }
    }

    /// <summary>
    /// Ověří RSA-SHA256 podpis.
    /// </summary>
    /// <returns><c>true</c> pokud je podpis platný.</returns>
    public virtual Task<bool> RsaVerifyAsync(byte[] data, byte[] signature, string publicKeyBase64)
    {
        ThrowIfBrowser();

        using RSA rsa = RSA.Create();
        byte[] der = Convert.FromBase64String(publicKeyBase64);
        // The key must be Base64 of a DER SubjectPublicKeyInfo, the form the certificate overload
        // exports.
        rsa.ImportSubjectPublicKeyInfo(der, out _);

        // A wrong signature returns false instead of throwing; SHA-256 with PKCS#1 v1.5 padding
        // must match what RsaSignAsync uses.
        return Task.FromResult(
            rsa.VerifyData(data, signature, HashAlgorithmName.SHA256, RSASignaturePadding.Pkcs1));
    }

    /// <summary>
    /// Ověří podpis JSON objektu pomocí SHA256 + RSA.
    /// Objekt je canonizován (deterministické pořadí klíčů) před ověřením.
    /// </summary>
    public async Task<bool> VerifyJsonSignatureAsync<T>(T obj, byte[] signature, string publicKeyBase64)
    {
        // The bytes checked are the UTF-8 of the canonical JSON, so signer and verifier must
        // produce the same canonical text for the same object.
        string canonized = CanonizeObject(obj!);
        byte[] data = Encoding.UTF8.GetBytes(canonized);
        return await RsaVerifyAsync(data, signature, publicKeyBase64);
    }

    /// <summary>
    /// Ověří podpis JSON objektu pomocí veřejného klíče z certifikátu.
    /// </summary>
    public async Task<bool> VerifyJsonSignatureAsync<T>(T obj, byte[] signature, X509Certificate2 cert)
    {
        ThrowIfBrowser();

        RSA? rsa = cert.GetRSAPublicKey();
        if (rsa == null)
            throw new InvalidOperationException("Certificate does not contain RSA public key.");

        // Turns the certificate key into the Base64 SubjectPublicKeyInfo form so the string
        // overload does the work.
        string publicKeyBase64 = Convert.ToBase64String(rsa.ExportSubjectPublicKeyInfo());
        return await VerifyJsonSignatureAsync(obj, signature, publicKeyBase64);
    }

    #region Další metody pro práci s podpisy v tomto formátu

    public virtual Task<byte[]> RsaSignAsync(byte[] data, string privateKeyBase64)
    {
        ThrowIfBrowser();

        using RSA rsa = RSA.Create();
        byte[] der = Convert.FromBase64String(privateKeyBase64);
        // Expects Base64 of a DER PKCS#8 private key, the same form that SignJsonAsync with a
        // certificate exports.
        rsa.ImportPkcs8PrivateKey(der, out _);

        return Task.FromResult(
            rsa.SignData(data, HashAlgorithmName.SHA256, RSASignaturePadding.Pkcs1));
    }

    public async Task<byte[]> SignJsonAsync<T>(T obj, string privateKeyBase64)
    {
        string canonized = CanonizeObject(obj!);
        byte[] data = Encoding.UTF8.GetBytes(canonized);
        return await RsaSignAsync(data, privateKeyBase64);
    }

    public async Task<byte[]> SignJsonAsync<T>(T obj, X509Certificate2 cert)
    {
        ThrowIfBrowser();

        RSA? rsa = cert.GetRSAPrivateKey();
        if (rsa == null)
            throw new InvalidOperationException("Certificate does not contain RSA private key.");

        // Needs a key the platform allows to be exported; GenerateSelfSignedCertificate2048 loads
        // its key with the Exportable flag.
        string privateKeyBase64 = Convert.ToBase64String(rsa.ExportPkcs8PrivateKey());
        return await SignJsonAsync(obj, privateKeyBase64);
    }

    // Generování certifikátů (jako v C++)
    public virtual X509Certificate2 GenerateSelfSignedCertificate2048(string subjectName, int validityYears, string certPassword)
    {
        ThrowIfBrowser();

        using RSA rsa = RSA.Create(2048);
        var req = new CertificateRequest($"CN={subjectName}", rsa, HashAlgorithmName.SHA256, RSASignaturePadding.Pkcs1);
        // Basic constraints mark the certificate as a CA with no path length limit, and the
        // extension is critical.
        req.CertificateExtensions.Add(new X509BasicConstraintsExtension(true, false, 0, true));

        // Validity starts one day before now and ends validityYears after now.
        var cert = req.CreateSelfSigned(DateTimeOffset.UtcNow.AddDays(-1), DateTimeOffset.UtcNow.AddYears(validityYears));
        byte[] pfx = cert.Export(X509ContentType.Pfx, certPassword);

        // The round trip through a password-protected PFX lets the returned certificate carry its
        // private key with these flags: machine key set, exportable and persisted.
        return new X509Certificate2(pfx, certPassword, X509KeyStorageFlags.MachineKeySet | X509KeyStorageFlags.Exportable | X509KeyStorageFlags.PersistKeySet);
    }

    public virtual string ExportPublicCertificateToBase64(X509Certificate2 cert)
    {
        ThrowIfBrowser();
        // Exports only the DER certificate, without the private key.
        byte[] publicCert = cert.Export(X509ContentType.Cert);
        return Convert.ToBase64String(publicCert);
    }

    // Jednoduchá OID dekódování (pro podporu metadat v certifikátech)
    public virtual string Asn1DecodeOid(byte[] data)
    {
        var parts = new List<int>();

        // The first byte holds the first two arcs as 40*X+Y; data must not be empty.
        int b = data[0];
        parts.Add(b / 40);
        parts.Add(b % 40);

        int i = 1;
        while (i < data.Length)
        {
            byte c = data[i++];
            if (c < 0x80)
            {
                parts.Add(c);
            }
            else
            {
                // Multi-byte arcs are big-endian base 128, with the high bit set on every byte but
                // the last. Example 0x2A 0x86 0x48: 42 gives 1 and 2, then 0x86 starts accum at 6,
                // the shift makes 768, adding 0x48 (72) gives 840, and the result is 1.2.840.
                int accum = c - 0x80;
                do
                {
                    accum <<= 7;
                    c = data[i++];
                    accum += c < 0x80 ? c : c - 0x80;
                } while (c >= 0x80);
                parts.Add(accum);
            }
        }
        return string.Join('.', parts);
    }

    #region Bezpečné hashování hesla a následné ověření

    /// <summary>
    /// Zahashuje heslo pomocí PBKDF2 s náhodnou solí.
    /// </summary>
    /// <returns>Base64-encoded hash (48 bajtů: 16 salt + 32 hash).</returns>
    public virtual string HashPassword(string password)
    {
        ThrowIfBrowser();

        // The stored form is the salt followed by the derived key, 16 + 32 = 48 bytes, or 64
        // Base64 characters.
        byte[] salt = RandomNumberGenerator.GetBytes(SaltSize);
        byte[] hash = Rfc2898DeriveBytes.Pbkdf2(
            Encoding.UTF8.GetBytes(password),
            salt,
            DefaultIterations,
            HashAlgorithmName.SHA256,
            KeySize);

        byte[] result = new byte[SaltSize + HmacSize];
        Buffer.BlockCopy(salt, 0, result, 0, SaltSize);
        Buffer.BlockCopy(hash, 0, result, SaltSize, KeySize);

        return Convert.ToBase64String(result);
    }

    /// <summary>
    /// Ověří heslo proti uloženému hashi.
    /// </summary>
    /// <param name="password">Heslo</param>
    /// <param name="storedHashBase64">Uložený hash</param>
    /// <returns>true pokud sedí</returns>
    public virtual bool VerifyPassword(string password, string storedHashBase64)
    {
        ThrowIfBrowser();

        byte[] stored = Convert.FromBase64String(storedHashBase64);
        // A stored value that is not exactly 48 bytes counts as a mismatch; text that is not
        // Base64 throws FormatException.
        if (stored.Length != SaltSize + HmacSize)
            return false;

        byte[] salt = new byte[SaltSize];
        Buffer.BlockCopy(stored, 0, salt, 0, SaltSize);

        // Uses the stored salt and the same iteration count, so only the correct password rebuilds
        // the same 32 bytes.
        byte[] computedHash = Rfc2898DeriveBytes.Pbkdf2(
            Encoding.UTF8.GetBytes(password),
            salt,
            DefaultIterations,
            HashAlgorithmName.SHA256,
            KeySize);

        byte[] storedHash = new byte[HmacSize];
        Buffer.BlockCopy(stored, SaltSize, storedHash, 0, HmacSize);

        // Compares the rebuilt and stored hashes in constant time.
        return CryptographicOperations.FixedTimeEquals(computedHash, storedHash);
    }

    #endregion

    #endregion
}
