/*
 * Stores a list of import items as JSON in one string setting, wraps an SFTP connection that
 * lists, downloads and deletes remote files, and exposes licensing state through static members.
 * Each ImportListStore change reloads the whole list, edits it in memory and writes the full list
 * back. SftpImportClient connects in its constructor, so an instance is ready as soon as it exists
 * and must be disposed to release the connection. LicenseInfo.Initialize runs its body once and,
 * when server licensing is enabled outside the browser, starts a background status report. Its
 * other members read licensing values and derive limits and remaining days from them.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.InteropServices;
using System.Security.Cryptography;
using System.Text.Json;
using System.Threading.Tasks;
using Renci.SshNet;

namespace lornerex.NorvaBex.App.Services
{
    // ================================================================
    // 멀티 Import 리스트 관리
    // ================================================================
    internal static class ImportListStore
    {
        /// <summary>
        /// The whole import list lives in this one string setting. LoadAsync and SaveAsync are its
        /// only readers and writers, and the other methods go through them.
        /// </summary>
        private static readonly lornerex.App.bbSetting<string> setting = new lornerex.App.bbSetting<string>(a.nj.쯪쮶(), a.nj.쮲(), a.nj.쯪쮇());

        /// <summary>
        /// Never returns null. A blank setting, a JSON literal null, or any read or parse exception
        /// each yield a new empty list, so callers can add to or edit the result directly.
        /// </summary>
        public static async Task<List<lornerex.NorvaBex.App.ImportItem>> LoadAsync()
        {
            try
            {
                string json = await setting.GetValueAsync();
                if (string.IsNullOrWhiteSpace(json))
                {
                    return new List<lornerex.NorvaBex.App.ImportItem>();
                }

                // JsonSerializer.Deserialize returns null for the JSON text null, which the ??
                // turns into an empty list.
                return JsonSerializer.Deserialize<List<lornerex.NorvaBex.App.ImportItem>>(json) ?? new List<lornerex.NorvaBex.App.ImportItem>();
            }
            catch
            {
                return new List<lornerex.NorvaBex.App.ImportItem>();
            }
        }

        /// <summary>
        /// Overwrites the stored value with the full serialized list, so items left out of the
        /// argument are dropped from storage.
        /// </summary>
        public static async Task SaveAsync(List<lornerex.NorvaBex.App.ImportItem> items)
        {
            await setting.SetValueAsync(JsonSerializer.Serialize(items));
        }

        /// <summary>
        /// Uses ordinal string equality on GUID and returns null when nothing matches. If several
        /// items share a GUID, the first one is returned.
        /// </summary>
        public static async Task<lornerex.NorvaBex.App.ImportItem> FindAsync(string guid)
        {
            List<lornerex.NorvaBex.App.ImportItem> items = await LoadAsync();
            return items.Find(item => item.GUID == guid);
        }

        /// <summary>
        /// Replaces the first item with the same GUID in place, keeping its position, and otherwise
        /// appends. For example, [A, B] upserted with B' becomes [A, B'], and then with C becomes
        /// [A, B', C].
        /// </summary>
        public static async Task UpsertAsync(lornerex.NorvaBex.App.ImportItem item)
        {
            List<lornerex.NorvaBex.App.ImportItem> items = await LoadAsync();
            int i = items.FindIndex(existing => existing.GUID == item.GUID);
            if (i >= 0)
            {
                items[i] = item;
            }
            else
            {
                items.Add(item);
            }
            await SaveAsync(items);
        }

        /// <summary>
        /// Removes every item with a matching GUID. It saves even when nothing matched, which
        /// rewrites the same list.
        /// </summary>
        public static async Task RemoveAsync(string guid)
        {
            List<lornerex.NorvaBex.App.ImportItem> items = await LoadAsync();
            items.RemoveAll(item => item.GUID == guid);
            await SaveAsync(items);
        }
    }

    // ================================================================
    // SFTP 클라이언트 래퍼
    // ================================================================
    internal class SftpImportClient : IDisposable
    {
        /// <summary>
        /// Owned by this wrapper and released only through Dispose.
        /// </summary>
        private readonly SftpClient client;
        public SftpImportClient(lornerex.NorvaBex.App.ImportItem item)
        {
            // Uses password authentication and connects at once. If the connection fails, the
            // constructor throws and no instance is returned.
            client = new SftpClient(item.SftpServer, item.SftpPort, item.SftpUser, item.SftpPassword);
            client.Connect();
        }
        /// <summary>
        /// Collects depth-first into one shared list. A subdirectory's files are inserted at the
        /// point where its entry appears in the server listing.
        /// </summary>
        public List<SftpImportClient.RemoteFile> ListFiles(string path, bool recursive)
        {
            List<SftpImportClient.RemoteFile> files = new List<SftpImportClient.RemoteFile>();
            CollectFiles(path, recursive, files);
            return files;
        }
        private void CollectFiles(string path, bool recursive, List<SftpImportClient.RemoteFile> files)
        {
            IEnumerable<Renci.SshNet.Sftp.ISftpFile> entries = client.ListDirectory(path);
            foreach (Renci.SshNet.Sftp.ISftpFile entry in entries)
            {
                // Entries with either of the two excluded names are skipped before the directory
                // check, so they are neither descended into nor collected.
                if (entry.Name == a.nj.쯚쮑() || entry.Name == a.nj.쯪쯘()) continue;
                // Subdirectories are entered only when recursive is true. Entries that are neither
                // directories nor regular files, such as symbolic links, are ignored.
                if (entry.IsDirectory)
                {
                    if (recursive)
                    {
                        CollectFiles(entry.FullName, recursive, files);
                    }
                }
                else if (entry.IsRegularFile)
                {
                    // Path.GetExtension returns the last dot and what follows it, for example
                    // ".Xy" for "a.b.Xy", or an empty string when there is no dot. Matching
                    // against the two accepted extensions ignores case.
                    string extension = Path.GetExtension(entry.Name);
                    if (extension.Equals(a.nj.쯪쯄(), StringComparison.OrdinalIgnoreCase) ||
                        extension.Equals(a.nj.쯪쯳(), StringComparison.OrdinalIgnoreCase))
                    {
                        // Copies the metadata into a plain object so callers never hold the
                        // library's file entries.
                        files.Add(new SftpImportClient.RemoteFile
                        {
                            FullName = entry.FullName,
                            Name = entry.Name,
                            Length = entry.Length,
                            LastWriteTimeUtc = entry.LastWriteTimeUtc
                        });
                    }
                }
            }
        }
        /// <summary>
        /// Buffers the whole remote file in memory. ToArray then makes a second copy, so peak
        /// memory is about twice the file size.
        /// </summary>
        public byte[] Download(string path)
        {
            using (MemoryStream stream = new MemoryStream())
            {
                client.DownloadFile(path, stream);
                return stream.ToArray();
            }
        }
        public void Delete(string path)
        {
            client.DeleteFile(path);
        }
        public void Dispose()
        {
            client.Dispose();
        }
        /// <summary>
        /// Plain snapshot of one listed remote file, filled by CollectFiles.
        /// </summary>
        public sealed class RemoteFile
        {
            public string FullName { get; set; } = a.nj.쮲();
            public string Name { get; set; } = a.nj.쮲();
            public long Length { get; set; }
            public DateTime LastWriteTimeUtc { get; set; }
        }
    }

    // ================================================================
    // 라이선싱 정보 표시
    // ================================================================
    internal static class LicenseInfo
    {
        /// <summary>
        /// Set before any work is done, so repeated calls return at once even when licensing is
        /// disabled and nothing else ran.
        /// </summary>
        private static bool initialized = false;

        /// <summary>
        /// There is one localized text per license message code, and StatusText picks among them.
        /// </summary>
        private static readonly lornerex.App.Localization.bbLoc NoLicenseText = new lornerex.App.Localization.bbLoc(a.nj.쮜쯚(), a.nj.쮜쮉(), lornerex.App.Localization.bbLocalizationPriority.High, a.nj.쮜쯪());
        private static readonly lornerex.App.Localization.bbLoc WaitingForActivationText = new lornerex.App.Localization.bbLoc(a.nj.쮜쮜(), a.nj.쮜쯛(), lornerex.App.Localization.bbLocalizationPriority.High, a.nj.쮜찀());
        private static readonly lornerex.App.Localization.bbLoc DeactivatedText = new lornerex.App.Localization.bbLoc(a.nj.쮜쮹(), a.nj.쮜쮩(), lornerex.App.Localization.bbLocalizationPriority.High, a.nj.쮜쮢());
        private static readonly lornerex.App.Localization.bbLoc LoadedFromServerText = new lornerex.App.Localization.bbLoc(a.nj.쮜쯣(), a.nj.쮜쯦(), lornerex.App.Localization.bbLocalizationPriority.High, a.nj.쮜쯬());
        private static readonly lornerex.App.Localization.bbLoc NotFoundOnServerText = new lornerex.App.Localization.bbLoc(a.nj.쮜쮲(), a.nj.쮜쮝(), lornerex.App.Localization.bbLocalizationPriority.High, a.nj.쮜쯶());
        private static readonly lornerex.App.Localization.bbLoc ServerUnreachableText = new lornerex.App.Localization.bbLoc(a.nj.쮜쮯(), a.nj.쮜쮮(), lornerex.App.Localization.bbLocalizationPriority.High, a.nj.쮜쯸());
        private static readonly lornerex.App.Localization.bbLoc TokenValidText = new lornerex.App.Localization.bbLoc(a.nj.쮜쮨(), a.nj.쮜쮫(), lornerex.App.Localization.bbLocalizationPriority.High, a.nj.쮜쯼());
        private static readonly lornerex.App.Localization.bbLoc LicenseExpiredText = new lornerex.App.Localization.bbLoc(a.nj.쮜쯻(), a.nj.쮜쯑(), lornerex.App.Localization.bbLocalizationPriority.High, a.nj.쮜쯰());
        private static readonly lornerex.App.Localization.bbLoc TokenExpiredText = new lornerex.App.Localization.bbLoc(a.nj.쮜쮺(), a.nj.쮜쯏(), lornerex.App.Localization.bbLocalizationPriority.High, a.nj.쮜쮗());
        private static readonly lornerex.App.Localization.bbLoc WrongLicenseNumberText = new lornerex.App.Localization.bbLoc(a.nj.쮜쯞(), a.nj.쮜쮄(), lornerex.App.Localization.bbLocalizationPriority.High, a.nj.쮜쯫());

        public static void Initialize()
        {
            if (initialized) return;
            initialized = true;

            // The background report starts only when the manifest enables server licensing and the
            // app is not running in a browser.
            if (lornerex.App.bbApp.Manifest.Server.Licensing && !System.OperatingSystem.IsBrowser())
            {
                global::쯒.쮢.쮻();

                // Fire-and-forget: Initialize does not wait, and ReportOnlineStatusAsync catches
                // its own exceptions so none go unobserved.
                _ = ReportOnlineStatusAsync();
            }
        }

        /// <summary>
        /// Awaits the same call RefreshAsync makes, with a 10000 ms argument, then writes one line
        /// with the message code, licensee and activation code. A non-empty server message is
        /// appended between two extra delimiters. Any exception is written as an error instead.
        /// </summary>
        private static async Task ReportOnlineStatusAsync()
        {
            try
            {
                await global::쯒.쮢.쮉(10000);
                string message = $"{a.nj.쯦쮽()}{MessageCode}{a.nj.쯦쯥()}{Licensee}{a.nj.쯦쯤()}{ActivationCode}{a.nj.쯦쯌()}"
                    + (string.IsNullOrEmpty(ServerMessage) ? a.nj.쮲() : a.nj.찀쯹() + ServerMessage + a.nj.쯊());
                lornerex.App.bbApp.Progress.WriteMessage(message, ConsoleColor.White);
            }
            catch (Exception ge)
            {
                lornerex.App.bbApp.Progress.WriteError(a.nj.쯦쯍() + ge.Message, a.nj.쮲(), ConsoleColor.Red);
            }
        }

        public static lornerex.App.Server.Licensing.bbLicenseMessageCode MessageCode => global::쯒.쮢.쮮();
        public static bool IsLicensed => global::쯒.쮢.쮝();
        public static bool IsActivated => global::쯒.쮢.쯶();
        public static bool IsServerLicense => global::쯒.쮢.쮯();
        public static bool IsTokenValid => global::쯒.쮢.쯑();
        public static string ServerMessage => global::쯒.쮢.쯫();
        /// <summary>
        /// Maps each known code to its localized text through the bbLoc-to-string conversion. Any
        /// other code returns the same value as ServerMessage.
        /// </summary>
        public static string StatusText
        {
            get
            {
                switch (global::쯒.쮢.쮣())
                {
                    case lornerex.App.Server.Licensing.bbLicenseMessageCode.NoLicense: return NoLicenseText;
                    case lornerex.App.Server.Licensing.bbLicenseMessageCode.WaitingForActivation: return WaitingForActivationText;
                    case lornerex.App.Server.Licensing.bbLicenseMessageCode.Deactivated: return DeactivatedText;
                    case lornerex.App.Server.Licensing.bbLicenseMessageCode.LoadedFromServer: return LoadedFromServerText;
                    case lornerex.App.Server.Licensing.bbLicenseMessageCode.NotFoundOnServer: return NotFoundOnServerText;
                    case lornerex.App.Server.Licensing.bbLicenseMessageCode.ServerUnreachable: return ServerUnreachableText;
                    case lornerex.App.Server.Licensing.bbLicenseMessageCode.TokenValid: return TokenValidText;
                    case lornerex.App.Server.Licensing.bbLicenseMessageCode.LicenseExpired: return LicenseExpiredText;
                    case lornerex.App.Server.Licensing.bbLicenseMessageCode.TokenExpired: return TokenExpiredText;
                    case lornerex.App.Server.Licensing.bbLicenseMessageCode.WrongLicenseNumber: return WrongLicenseNumberText;
                    default: return global::쯒.쮢.쯫();
                }
            }
        }
        /// <summary>
        /// The default timeout of 10000 ms matches the one used by the startup report.
        /// </summary>
        public static Task<bool> RefreshAsync(int timeoutMs = 10000) { return global::쯒.쮢.쮉(timeoutMs); }
        public static void Invalidate() { global::쯒.쮢.쮜(true); }
        public static Task<bool> CheckServerAsync() { return global::쯒.쮢.쮳(); }
        public static string LicenseKey => global::쯒.쮢.쮜();
        public static string ActivationCode => global::쯒.쮢.쯸();
        public static string Licensee => GetField(a.nj.쯪쮿());
        public static string Organization => GetField(a.nj.쯪쮥());
        /// <summary>
        /// Joins the two name fields with a separator and trims outer whitespace from the result.
        /// </summary>
        public static string ContactName => (GetField(a.nj.쯪쯠()) + a.nj.쯪쮒() + GetField(a.nj.쯪쯙())).Trim();
        public static string ContactEmail => GetField(a.nj.쯪쮁());
        public static DateTime ExpiryDate => global::쯒.쮢.쯏();
        /// <summary>
        /// The cast truncates toward zero, and negatives are clamped. For example, 2.9 days left
        /// gives 2, and an expiry 3.5 days ago gives -3, which becomes 0.
        /// </summary>
        public static int DaysRemaining
        {
            get
            {
                int days = (int)(ExpiryDate - DateTime.UtcNow).TotalDays;
                return days >= 0 ? days : 0;
            }
        }
        /// <summary>
        /// Always false when unlicensed. With the default of 28, 27 days remaining gives true and
        /// 28 gives false. An expired license gives 0, which is true.
        /// </summary>
        public static bool IsExpiringSoon(int days = 28) { return IsLicensed && DaysRemaining < days; }
        public static string GetField(string key) { return global::쯒.쮢.쮮(key); }
        /// <summary>
        /// A missing, empty or non-numeric field, or a number outside the int range, all give 0.
        /// </summary>
        public static int GetIntField(string key)
        {
            string value = GetField(key);
            int result;
            return int.TryParse(value, out result) ? result : 0;
        }
        /// <summary>
        /// A field of zero, a negative value or an unparsable value means no limit and becomes
        /// int.MaxValue. For example, "25" gives 25 and "0" gives int.MaxValue.
        /// </summary>
        private static int GetLimit(string key)
        {
            int limit = GetIntField(key);
            return limit > 0 ? limit : int.MaxValue;
        }
        public static int UserLimit => GetLimit(a.nj.쯪쯔());
        public static int ItemLimit => GetLimit(a.nj.쮜쯒());
        public static Task ActivateAsync(string key, string code) { return global::쯒.쮢.쯚(key, code); }
        public static void Deactivate()
        {
            global::쯒.쮢.쮍();
        }
        public static void ApplyLicenseKey()
        {
            global::쯒.쮢.쯒(global::쯒.쮢.쮜());
        }
        
        public static void SetLicense(string key, string code)
        {
            global::쯒.쮢.쯒(key, code);
        }
        
        public static void ApplyActivationCode()
        {
            global::쯒.쮢.쯚(global::쯒.쮢.쯸());
        }
        
        public static void ClearLicense()
        {
            global::쯒.쮢.쯚(a.nj.쮲(), 0);
        }
        
        public static void ImportOfflineToken(string token)
        {
            global::쯒.쮢.쯼(token);
        }

        public static lornerex.App.Server.Licensing.API.Token_OfflineRequest CreateOfflineRequest(string key)
        {
            return global::쯒.쮢.쯒(key, 0);
        }
    }
}
