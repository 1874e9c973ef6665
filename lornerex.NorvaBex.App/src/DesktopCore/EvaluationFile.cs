namespace DesktopCore;

using System.IO.Compression;
using System.Security.Cryptography;
using System.Text.Json;
using lornerex.App.UI;
using lornerex.NorvaBex.API.Interface;

/// <summary>
/// The evaluation file of the evaluation page: a driver's evaluation export as JSON, optionally gzip-compressed and
/// optionally protected by a password (AES, key derived from the password; the file then starts with
/// <see cref="ProtectedMark"/>, a salt and an IV).
/// </summary>
internal static class EvaluationFile
{
    private static readonly byte[] ProtectedMark = "EVAP"u8.ToArray();
    private const int SaltSize = 16, IvSize = 16, Iterations = 100_000;

    public static bool IsProtected(byte[] data)
        => data.Length >= ProtectedMark.Length + SaltSize + IvSize && data.AsSpan(0, ProtectedMark.Length).SequenceEqual(ProtectedMark);

    /// <summary>
    /// The export of <paramref name="driver"/>: its data as text rows, its regulations and the view range; with
    /// details its evaluation too; anonymized without its personal information.
    /// </summary>
    public static DriverEvaluationExport Create(Driver driver, DateTime? viewBegin, DateTime? viewEnd, bool details, bool anonymize)
        => new DriverEvaluationExport
        {
            Driver = new Driver
            {
                Identity = driver.Identity,
                PersonalInformation = anonymize ? new PersonalInformation() : driver.PersonalInformation,
                Regulations = driver.Regulations,
                InheritedRegulations = driver.InheritedRegulations,
                Evaluation = details ? driver.Evaluation : null,
            },
            Data = new DriverEvaluationExportData { Sources = (driver.DriverData?.Sources ?? new()).Select(DriverEvaluationExportSource.FromSource).ToList() },
            EvaluationTime = DateTime.UtcNow,
            Regulations = driver.Regulations ?? new(),
            ViewBegin = viewBegin,
            ViewEnd = viewEnd,
        };

    /// <summary>The file's bytes; a protected file asks for its password (cancelled: OperationCanceledException).</summary>
    public static async Task<byte[]> Save(DriverEvaluationExport export, bool compress, bool protect)
    {
        byte[] data = JsonSerializer.SerializeToUtf8Bytes(export);
        if (compress)
        {
            using var output = new MemoryStream();
            using (var gzip = new GZipStream(output, CompressionLevel.Optimal))
                gzip.Write(data);
            data = output.ToArray();
        }
        if (!protect) return data;

        string password = await uiDialog_Input.ShowPassword(nameof(EvaluationFile), null) ?? throw new OperationCanceledException();
        return Protect(data, password);
    }

    /// <summary>The export in <paramref name="data"/>; a protected file needs its password.</summary>
    public static Task<DriverEvaluationExport> Open(byte[] data, string? password)
    {
        if (IsProtected(data))
            data = Unprotect(data, password ?? throw new CryptographicException(nameof(password)));
        if (data.Length > 1 && data[0] == 0x1F && data[1] == 0x8B)
        {
            using var input = new GZipStream(new MemoryStream(data), CompressionMode.Decompress);
            using var output = new MemoryStream();
            input.CopyTo(output);
            data = output.ToArray();
        }
        return Task.FromResult(JsonSerializer.Deserialize<DriverEvaluationExport>(data) ?? throw new InvalidDataException());
    }

    internal static byte[] Protect(byte[] data, string password)
    {
        byte[] salt = RandomNumberGenerator.GetBytes(SaltSize);
        using Aes aes = Aes.Create();
        aes.Key = Rfc2898DeriveBytes.Pbkdf2(password, salt, Iterations, HashAlgorithmName.SHA256, 32);
        aes.GenerateIV();
        return [.. ProtectedMark, .. salt, .. aes.IV, .. aes.EncryptCbc(data, aes.IV)];
    }

    internal static byte[] Unprotect(byte[] data, string password)
    {
        int offset = ProtectedMark.Length;
        byte[] salt = data[offset..(offset + SaltSize)];
        byte[] iv = data[(offset + SaltSize)..(offset + SaltSize + IvSize)];
        using Aes aes = Aes.Create();
        aes.Key = Rfc2898DeriveBytes.Pbkdf2(password, salt, Iterations, HashAlgorithmName.SHA256, 32);
        return aes.DecryptCbc(data.AsSpan(offset + SaltSize + IvSize), iv);
    }
}
