/*
 * Keeps the application's license state: it loads a saved license number and key, finds a stored
 * signed token, and runs a background loop that re-evaluates that token and asks the licensing
 * server for a new one when needed. Tokens arrive either online through RequestTokenAsync or
 * offline through an encrypted request file and an imported token file. Each token must pass
 * ValidateResponse (application, signature, and instance or machine binding) before it is used.
 * Mutable state lives in static fields that the public properties read and write under syncRoot.
 * Initialize must run first; it fills the identity fields and file paths, loads settings and the
 * token, then starts the loop whose first round releases WaitForFirstCheck.
 */
using lornerex.App;
using lornerex.App.Server.Licensing;
using lornerex.App.Server.Licensing.API;
using lornerex.App.Web;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Net.Sockets;
using System.Runtime.InteropServices;
using System.Text;
using System.Text.Json;
using System.Threading;
using System.Threading.Tasks;

namespace NorvaBex.Licensing
{
    internal static class LicenseManager
    {
        public const int HeartbeatSeconds = 10;
        public const int HeartbeatTimeoutSeconds = 15;
        /// <summary>
        /// Token lifetimes in minutes: 1440 is 24 hours and 2160 is 36 hours.
        /// </summary>
        public const int TokenMinutesDefault = 1440;
        public const int TokenMinutesExtended = 2160;
        /// <summary>
        /// Background loop delays: 10000 ms between normal rounds, and 3000 ms when a fast cycle is
        /// requested or a license number is set but not yet valid.
        /// </summary>
        private const int HeartbeatIntervalMs = 10000;
        private const int FastHeartbeatIntervalMs = 3000;
        internal const string ServerUrl = "https://licensing.example/";

        /// <summary>
        /// Separates license number, auth key and deactivated flag in the encrypted settings text,
        /// so none of those values may contain this character without breaking LoadSettings.
        /// </summary>
        private const string SettingsSeparator = "|";

        /// <summary>
        /// Monitor locks are re-entrant, so code that already holds syncRoot (EvaluateTokenCore)
        /// can still call the locking property setters on the same thread.
        /// </summary>
        private static object syncRoot = new object(); // zámek pro synchronizaci vláken

        private static string licenseReference = string.Empty;
        private static string instanceId = string.Empty;
        private static string installationName = string.Empty;
        private static string installationKey = string.Empty;
        private static string dataFolder = string.Empty;
        private static string osMachineId = string.Empty;
        private static string machineName = string.Empty;
        private static string hostAddress = string.Empty;
        private static string macAddress = string.Empty;
        private static string userName = string.Empty;
        /// <summary>
        /// Starts true and changes only after server calls: false after a successful response, true
        /// after a network-type failure.
        /// </summary>
        private static bool isOffline = true;
        private static LicenseState state = LicenseState.Unknown; // stav kontroly licence
        private static string licenseNumber = string.Empty; // licenční číslo
        /// <summary>
        /// Version from the last evaluated token; it stays -1 until EvaluateTokenCore runs, so it
        /// differs from any non-negative version the server reports.
        /// </summary>
        private static int licenseVersion = -1;
        private static string authKey = string.Empty; // autorizační kód
        private static bool isDeactivated = false;
        private static bool tokenCreditSufficient = false;
        private static bool isOfflineToken = false;
        private static Token token = null; // vlastní licence
        private static DateTime tokenCreditUtc = DateTime.MinValue;
        private static DateTime licenseCreditUtc = DateTime.MinValue;
        private static string lastMessage = string.Empty;
        private static bbLicenseMessageCode lastMessageCode = bbLicenseMessageCode.None; // diagnostický kód poslední licenční zprávy
        /// <summary>
        /// Created by StartBackgroundLoop and completed with true after the loop's first round,
        /// whether that round succeeded or not.
        /// </summary>
        private static TaskCompletionSource<bool> firstCheck = null;
        private static string settingsFile = string.Empty;
        private static string licenseDataFile = string.Empty;
        private static string offlineFolder = string.Empty;
        private static bool initialized = false;
        /// <summary>
        /// VerifySignatures tries each key in turn; the key that verifies the token must also
        /// verify the machine signature.
        /// </summary>
        private static readonly string[] publicKeys = new string[] { "PUBLIC_KEY_PLACEHOLDER" };
        private static bool checkRequested = false;
        private static bool fastCycleRequested = false;
        /// <summary>
        /// Shared by every caller of RequestCheckAsync until the loop finishes the next version
        /// check and clears it.
        /// </summary>
        private static TaskCompletionSource<bool> checkWaiter;
        /// <summary>
        /// Non-null once StartBackgroundLoop has run; RequestCheckAsync uses it to tell whether a
        /// check can ever complete.
        /// </summary>
        private static Task backgroundLoop = null;

        /// <summary>
        /// Tells the caller of SaveToken where the response ended up; ImportOfflineTokens treats
        /// only SavedOffline as an offline token.
        /// </summary>
        private enum SaveResult
        {
            Failed = 0,
            SavedToDataFile = 1,
            SavedOffline = 2,
        }

        #region Server calls

        /// <summary>
        /// Sends this installation's identity and credentials to the server and returns the signed
        /// response unverified; RefreshTokenAsync validates it before use. A new shared-client
        /// wrapper is built on every call.
        /// </summary>
        private static async Task<GetToken_Response> RequestTokenAsync(string licenseNumber, string authKey, string instanceId, string appId, string osMachineId, string machineName, string userName, string macAddress)
        {
            bbHttpSharedClient client = new bbHttpSharedClient(ServerUrl);
            GetToken_Request request = new GetToken_Request();
            request.InstanceID = instanceId;
            request.AuthKey = authKey;
            request.AppID = appId;
            request.OsMachineId = osMachineId;
            request.MachineName = machineName;
            request.UserName = userName;
            request.MACAddress = macAddress;
            request.LicenseNumber = licenseNumber;
            return await Controller.GetToken.CallAsync(client, request, CreateHeaders());
        }

        /// <summary>
        /// Clears the deactivated flag and saves it before opening the purchase page in the
        /// system's default handler. After that, the heartbeat looks the license up by instance ID
        /// again instead of stopping at the deactivated state.
        /// </summary>
        internal static void OpenLicensePortal(string topic)
        {
            IsDeactivated = false;
            SaveSettings();
            string url = $"{ServerUrl}license/buy?app={Uri.EscapeDataString(AppId)}&topic={Uri.EscapeDataString(topic)}&ref={Uri.EscapeDataString(LicenseReference)}";
            Process.Start(new ProcessStartInfo() { FileName = url, UseShellExecute = true });
        }

        /// <summary>
        /// Works like the other overload but opens the request page, passing a detail text and the
        /// instance ID instead of the license reference.
        /// </summary>
        internal static void OpenLicensePortal(string topic, string detail)
        {
            IsDeactivated = false;
            SaveSettings();
            string url = $"{ServerUrl}license/request?app={Uri.EscapeDataString(AppId)}&topic={Uri.EscapeDataString(topic)}&detail={Uri.EscapeDataString(detail)}&instance={Uri.EscapeDataString(InstanceId)}";
            Process.Start(new ProcessStartInfo() { FileName = url, UseShellExecute = true });
        }

        internal static void OpenHelpPage(string topic)
        {
            string url = ServerUrl + "help?topic=" + Uri.EscapeDataString(topic);
            Process.Start(new ProcessStartInfo() { FileName = url, UseShellExecute = true });
        }

        /// <summary>
        /// Looks a license up by application and instance only, for installations without a license
        /// number; HeartbeatAsync calls it.
        /// </summary>
        internal static async Task<GetMyLicense_Response> GetMyLicenseAsync(string instanceId)
        {
            bbHttpSharedClient client = new bbHttpSharedClient(ServerUrl);
            GetMyLicense_Request request = new GetMyLicense_Request();
            request.AppID = AppId;
            request.InstanceID = instanceId;
            return await Controller.GetMyLicense.CallAsync(client, request, CreateHeaders());
        }

        /// <summary>
        /// Returns null when no API key is set, so the request goes without a key header; otherwise
        /// returns a single X-Api-Key header.
        /// </summary>
        private static Dictionary<string, string> CreateHeaders()
        {
            if (string.IsNullOrEmpty(ApiKey))
            {
                return null;
            }
            return new Dictionary<string, string>() { { "X-Api-Key", ApiKey } };
        }

        #endregion

        #region Properties

        /// <summary>
        /// The API key also encrypts stored token responses, offline requests and imported token
        /// files, so it must be set before Initialize.
        /// </summary>
        public static string ApiKey => bbApp.Server.ApiKey;

        public static string AppId => bbApp.AppInfo.ID;

        public static string LicenseReference { get => licenseReference; set => licenseReference = value; }

        public static string InstanceId { get => instanceId; private set => instanceId = value; }

        public static string InstallationName { get => installationName; private set => installationName = value; }

        public static string InstallationKey { get => installationKey; private set => installationKey = value; }

        public static string DataFolder { get => dataFolder; private set => dataFolder = value; }

        public static string OsMachineId { get => osMachineId; private set => osMachineId = value; }

        public static string MachineName { get => machineName; private set => machineName = value; }

        public static string HostAddress { get => hostAddress; private set => hostAddress = value; }

        public static string MacAddress { get => macAddress; private set => macAddress = value; }

        public static string UserName { get => userName; private set => userName = value; }

        public static bool IsEnabled => LicensingSwitch.IsEnabled;

        /// <summary>
        /// True for any non-empty number, including a whitespace-only value.
        /// </summary>
        public static bool HasLicenseNumber { get { lock (syncRoot) { return licenseNumber != string.Empty; } } }

        public static bool IsLicensed { get { lock (syncRoot) { return state == LicenseState.Valid; } } }

        public static bool IsOffline { get { lock (syncRoot) { return isOffline; } } set { lock (syncRoot) { isOffline = value; } } }

        public static LicenseState State { get { lock (syncRoot) { return state; } } private set { lock (syncRoot) { state = value; } } }

        public static string LicenseNumber { get { lock (syncRoot) { return licenseNumber; } } private set { lock (syncRoot) { licenseNumber = value; } } }

        public static int LicenseVersion { get { lock (syncRoot) { return licenseVersion; } } private set { lock (syncRoot) { licenseVersion = value; } } }

        public static string AuthKey { get { lock (syncRoot) { return authKey; } } private set { lock (syncRoot) { authKey = value; } } }

        public static bool IsDeactivated { get { lock (syncRoot) { return isDeactivated; } } private set { lock (syncRoot) { isDeactivated = value; } } }

        /// <summary>
        /// Reflects whether the token had more than 20 hours of credit at its last evaluation.
        /// </summary>
        public static bool TokenCreditSufficient { get { lock (syncRoot) { return tokenCreditSufficient; } } private set { lock (syncRoot) { tokenCreditSufficient = value; } } }

        public static bool IsOfflineToken { get { lock (syncRoot) { return isOfflineToken; } } private set { lock (syncRoot) { isOfflineToken = value; } } }

        /// <summary>
        /// The token in use; when it is null, EvaluateTokenCore marks the state Invalid and asks
        /// for a refresh.
        /// </summary>
        private static Token CurrentToken { get { lock (syncRoot) { return token; } } set { lock (syncRoot) { token = value; } } }

        public static DateTime TokenCreditUtc { get { lock (syncRoot) { return tokenCreditUtc; } } set { lock (syncRoot) { tokenCreditUtc = value; } } }

        public static DateTime LicenseCreditUtc { get { lock (syncRoot) { return licenseCreditUtc; } } set { lock (syncRoot) { licenseCreditUtc = value; } } }

        /// <summary>
        /// Vraci počet povolených machines v lokální licenci (1 pokud licence není načtená)
        /// </summary>
        public static int MaxMachines { get { lock (syncRoot) { return token?.MaxMachines ?? 1; } } }

        /// <summary>
        /// Vraci počet povolených tokens v lokální licenci (1 pokud licence není načtená)
        /// </summary>
        public static int MaxTokens { get { lock (syncRoot) { return token?.MaxTokens ?? 1; } } }

        /// <summary>
        /// Vraci počet minut platnosti tokenu (1440 pokud licence není načtená)
        /// </summary>
        public static int TokenMinutes { get { lock (syncRoot) { return token?.TokenMinutes ?? 1440; } } }

        /// <summary>
        /// Setting a message resets the code to None, so any caller that wants a code must set
        /// LastMessageCode after LastMessage, as the code here does.
        /// </summary>
        public static string LastMessage { get { lock (syncRoot) { return lastMessage; } } private set { lock (syncRoot) { lastMessage = value; lastMessageCode = bbLicenseMessageCode.None; } } }

        public static bbLicenseMessageCode LastMessageCode { get { lock (syncRoot) { return lastMessageCode; } } private set { lock (syncRoot) { lastMessageCode = value; } } }

        #endregion

        #region First check

        /// <summary>
        /// Blocks for up to timeoutMs on the loop's first round. Returns false if Initialize never
        /// started the loop or the wait times out, and true once that round has finished.
        /// </summary>
        public static bool WaitForFirstCheck(int timeoutMs = 10000)
        {
            if (firstCheck == null)
            {
                return false;
            }
            try
            {
                return firstCheck.Task.Wait(timeoutMs);
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// The timeout cancels only the wait, not the round, and a cancelled wait gives false.
        /// Example: with timeoutMs 10000 and a first round that takes 12 s, this returns false at
        /// 10 s.
        /// </summary>
        public static async Task<bool> WaitForFirstCheckAsync(int timeoutMs = 10000)
        {
            if (firstCheck == null)
            {
                return false;
            }
            using (var cts = new CancellationTokenSource(timeoutMs))
            {
                try
                {
                    return await firstCheck.Task.WaitAsync(cts.Token);
                }
                catch (OperationCanceledException)
                {
                    return false;
                }
            }
        }

        #endregion

        #region Startup

        /// <summary>
        /// Picks a per-platform base folder and makes sure &lt;base&gt;/&lt;folderName&gt;/License
        /// exists. On an unrecognised platform, or on any error, offlineFolder stays empty.
        /// SaveToken then skips offline saving, FindNewestOfflineToken returns null, and
        /// SaveOfflineToken and ClearOfflineLicense throw.
        /// </summary>
        private static void InitOfflineFolder(string folderName)
        {
            try
            {
                string basePath;

                if (RuntimeInformation.IsOSPlatform(OSPlatform.Windows))
                {
                    basePath = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData);
                }
                else if (RuntimeInformation.IsOSPlatform(OSPlatform.OSX))
                {
                    basePath = "/Library/Application Support/";
                }
                else if (RuntimeInformation.IsOSPlatform(OSPlatform.Linux))
                {
                    basePath = "~/.config/";
                }
                else
                {
                    return;
                }

                string fullPath = Path.Combine(basePath, folderName, "License");
                if (!Directory.Exists(fullPath))
                {
                    Directory.CreateDirectory(fullPath);
                }
                // Assigned only after the directory exists, so a failed create leaves the folder
                // unset.
                offlineFolder = fullPath;
            }
            catch (Exception ex)
            {
                Console.WriteLine("Error: " + ex.Message);
            }
        }

        /// <summary>
        /// Uloží token do složky offline licencí a smaže ostatní uložené tokeny
        /// </summary>
        private static void SaveOfflineToken(GetToken_Response response)
        {
            if (string.IsNullOrEmpty(offlineFolder))
            {
                throw new Exception("Offline license folder is not initialized.");
            }

            // Files are named <UTC timestamp>_<license number>.json; a token without a number is
            // stored under unknown.
            string licenseNumberPart = bbString.GetSafeFilename(response.Token?.LicenseNumber ?? "unknown");
            string utcPrefix = DateTime.UtcNow.ToString(Settings.FILENAME_TIMESTAMP_FORMAT);
            string filePath = Path.Combine(offlineFolder, utcPrefix + "_" + licenseNumberPart + ".json");

            // The new file is written before the cleanup, so a failed write throws and leaves the
            // earlier tokens in place.
            File.WriteAllText(filePath, SerializeResponse(response));

            // Deletes every other .json file so only the new token remains; delete errors are
            // ignored, and FindNewestOfflineToken still tries files in descending name order.
            try
            {
                foreach (string file in Directory.GetFiles(offlineFolder, "*.json"))
                {
                    if (!string.Equals(file, filePath, StringComparison.OrdinalIgnoreCase))
                    {
                        try { File.Delete(file); } catch { }
                    }
                }
            }
            catch { }
        }

        internal static string ModuleName
        {
            get
            {
                if (typeof(LicenseManager).Name == "LicenseManager")
                {
                    return "Licensing";
                }
                return "Licensing module";
            }
        }

        /// <summary>
        /// Inicializuje licensing modul; volá se jednou při startu aplikace
        /// </summary>
        internal static void Initialize()
        {
            // initialized is set before the API key check, so if that check throws, later calls
            // return here and the loop is never started.
            if (initialized)
            {
                return;
            }
            initialized = true;

            if (bbApp.Server.ApiKey == string.Empty)
            {
                throw new InvalidOperationException("lornerex.App.bbApp.Server.ApiKey must be set before NorvaBex shared startup.");
            }

            // Identity and paths must be filled before settings and token are loaded, because both
            // loaders read these values.
            InstallationConfig config = new InstallationConfig(bbApp.AppInfo.FolderName);
            InstanceId = config.InstanceId;
            InstallationName = config.InstallationName;
            InstallationKey = config.InstallationKey;
            OsMachineId = MachineIdentity.OsMachineId;
            MachineName = MachineIdentity.MachineName;
            DataFolder = config.DataFolder;
            HostAddress = MachineIdentity.HostAddress;
            MacAddress = MachineIdentity.MacAddress;
            UserName = MachineIdentity.UserName;

            // Both files live in the installation's data folder: the encrypted settings and the
            // encrypted online token response.
            settingsFile = Path.Combine(DataFolder, Settings.LICENSE_INI_FILE);
            licenseDataFile = Path.Combine(DataFolder, Settings.LOCAL_LICENSE_DATA_FILE);

            InitOfflineFolder(bbApp.AppInfo.FolderName);

            // Načtení posledního licenčního nastavení
            LoadSettings();
            // Token loading must follow LoadSettings, because an offline token's license number
            // replaces the one from settings. StartBackgroundLoop runs last so its first heartbeat
            // sees both.
            LoadLicense();
            StartBackgroundLoop();
        }

        /// <summary>
        /// Reads one parameter from the current token's parameter list, split on the control
        /// character shown; a missing token or key gives an empty string.
        /// </summary>
        internal static string GetLicenseParam(string key)
        {
            if (CurrentToken == null)
            {
                return string.Empty;
            }
            ParameterList parameters = new ParameterList(CurrentToken.LicenseParams, '\u0003');
            return parameters.Get(key, null) ?? string.Empty;
        }

        /// <summary>
        /// Returns all token parameters, or an empty dictionary when no token is loaded.
        /// </summary>
        internal static Dictionary<string, string> GetLicenseParams()
        {
            if (CurrentToken == null)
            {
                return new Dictionary<string, string>();
            }
            ParameterList parameters = new ParameterList(CurrentToken.LicenseParams, '\u0003');
            return parameters.ToDictionary();
        }

        #endregion

        #region Settings

        /// <summary>
        /// Decrypts the settings file with the application ID and splits it into number, key and an
        /// optional deactivated flag. A missing file leaves the defaults; any error is logged and
        /// stored in LastMessage, not thrown.
        /// </summary>
        private static void LoadSettings()
        {
            try
            {
                if (!File.Exists(settingsFile))
                {
                    return;
                }

                string content = File.ReadAllText(settingsFile);
                if (string.IsNullOrEmpty(AppId))
                {
                    throw new InvalidOperationException("Application ID is not set.");
                }

                string plain = LicenseCrypto.Decrypt(content, AppId);
                if (!string.IsNullOrEmpty(plain))
                {
                    // Example: "123-456|789|True" gives number "123-456", key "789" and
                    // deactivated true, while "123-456|789" gives deactivated false.
                    string[] parts = plain.Split(SettingsSeparator, StringSplitOptions.None);
                    if (parts.Length < 2)
                    {
                        throw new Exception("Invalid license settings file.");
                    }

                    string number = parts[0];
                    string key = parts[1];
                    // bool.TryParse accepts True or False in any letter case, which matches what
                    // SaveSettings writes; any other text counts as not deactivated.
                    bool deactivated = parts.Length >= 3 && bool.TryParse(parts[2], out bool flag) && flag;
                    LicenseNumber = string.IsNullOrWhiteSpace(number) ? string.Empty : number;
                    AuthKey = string.IsNullOrWhiteSpace(key) ? string.Empty : key;
                    IsDeactivated = deactivated;
                    if (!string.IsNullOrWhiteSpace(LicenseNumber))
                    {
                        LastMessage = "License " + LicenseNumber + " loaded from settings.";
                    }
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine("Error loading license settings: " + ex.Message);
                LastMessage = "Error loading license settings: " + ex.Message;
            }
        }

        /// <summary>
        /// Writes number, key and deactivated flag as one text encrypted with the application ID,
        /// creating the folder first. Errors are logged and stored in LastMessage but never thrown,
        /// so callers carry on even if saving failed.
        /// </summary>
        private static void SaveSettings()
        {
            try
            {
                if (string.IsNullOrEmpty(AppId))
                {
                    throw new InvalidOperationException("Application ID is not set.");
                }

                // The flag is written in bool's string form, True or False, which LoadSettings
                // parses back.
                string content = LicenseCrypto.Encrypt($"{LicenseNumber}{SettingsSeparator}{AuthKey}{SettingsSeparator}{IsDeactivated}", AppId);
                string folder = Path.GetDirectoryName(settingsFile);
                if (!Directory.Exists(folder))
                {
                    Directory.CreateDirectory(folder);
                }
                File.WriteAllText(settingsFile, content);
                if (!string.IsNullOrWhiteSpace(LicenseNumber))
                {
                    LastMessage = "License " + LicenseNumber + " saved.";
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine("Error saving license settings: " + ex.Message);
                LastMessage = "Error saving license settings: " + ex.Message;
            }
        }

        /// <summary>
        /// Keeps only digits and hyphens; for example, "AB-12 34" becomes "-1234". Null or empty
        /// input gives an empty string.
        /// </summary>
        private static string DigitsOnly(string input)
        {
            if (string.IsNullOrEmpty(input))
            {
                return string.Empty;
            }
            StringBuilder builder = new StringBuilder();
            foreach (char ch in input)
            {
                if (char.IsDigit(ch) || ch == '-')
                {
                    builder.Append(ch);
                }
            }
            return builder.ToString();
        }

        #endregion

        #region Activation / deactivation

        /// <summary>
        /// Stores the cleaned number and key, clears the deactivated flag and asks the server for a
        /// token; settings are saved only after the token has been validated. On failure, the
        /// previous number and key come back only if a previous number existed; otherwise the new
        /// values stay. The result is saved either way, and the exception reaches the caller.
        /// </summary>
        public static async Task ActivateAsync(string licenseNumber, string authKey)
        {
            string previousNumber = LicenseNumber;
            string previousKey = AuthKey;
            LicenseNumber = DigitsOnly(licenseNumber);
            AuthKey = DigitsOnly(authKey);
            IsDeactivated = false;
            try
            {
                await RefreshTokenAsync();
                SaveSettings();
            }
            catch
            {
                if (!string.IsNullOrEmpty(previousNumber))
                {
                    LicenseNumber = previousNumber;
                    AuthKey = previousKey;
                }
                SaveSettings();
                throw;
            }
        }

        /// <summary>
        /// Deletes every stored offline token file. Success depends on whether
        /// FindNewestOfflineToken can still find a usable token, not on whether each delete worked.
        /// If a usable token remains, the exception lists the failed files and the folder.
        /// </summary>
        private static void ClearOfflineLicense()
        {
            if (string.IsNullOrEmpty(offlineFolder))
            {
                throw new Exception("Offline license folder is not initialized.");
            }

            List<(string FileName, string Error)> failures = new List<(string FileName, string Error)>();
            string[] files;
            try
            {
                files = Directory.GetFiles(offlineFolder, "*.json");
            }
            catch
            {
                files = Array.Empty<string>();
            }

            foreach (string file in files)
            {
                try
                {
                    File.Delete(file);
                }
                catch (Exception ex)
                {
                    failures.Add((Path.GetFileName(file), ex.Message));
                }
            }

            if (FindNewestOfflineToken() != null)
            {
                StringBuilder error = new StringBuilder();
                error.AppendLine("The offline license could not be removed.");
                if (failures.Count > 0)
                {
                    error.AppendLine();
                    error.AppendLine($"Failed to delete {failures.Count} file(s):");
                    foreach ((string fileName, string failureMessage) in failures)
                    {
                        error.AppendLine($"  - {fileName}");
                        error.AppendLine($"    ({failureMessage})");
                    }
                }
                error.AppendLine();
                error.AppendLine($"Folder: {offlineFolder}");
                error.AppendLine();
                error.AppendLine("Delete the files manually");
                error.AppendLine("and try again.");
                throw new Exception(error.ToString());
            }

            // The license number is kept, so on its next round the background loop finds no token
            // and requests an online one for that number.
            CurrentToken = null;
            IsOfflineToken = false;
            StringBuilder message = new StringBuilder();
            message.AppendLine("The offline license was removed.");
            if (!string.IsNullOrEmpty(LicenseNumber))
            {
                message.AppendLine();
                message.AppendLine("The license number remains saved.");
                message.AppendLine("Activate online to continue.");
            }
            LastMessage = message.ToString();
        }

        /// <summary>
        /// Forgets the number, key and token, marks the installation deactivated and saves that
        /// state. The heartbeat then stops at the deactivated state instead of fetching the license
        /// again by instance ID.
        /// </summary>
        private static void DeactivateOnlineLicense()
        {
            LicenseNumber = string.Empty;
            AuthKey = string.Empty;
            CurrentToken = null;
            IsOfflineToken = false;
            IsDeactivated = true;
            SaveSettings();
            DeleteLicenseDataFile();
            State = LicenseState.NotLicensed;
            LastMessage = "The license was deactivated.";
        }

        /// <summary>
        /// Offline tokens are removed from disk, while an online license is forgotten; any failure
        /// ends up in LastMessage and is not rethrown.
        /// </summary>
        public static void Deactivate()
        {
            try
            {
                if (IsOfflineToken)
                {
                    ClearOfflineLicense();
                }
                else
                {
                    DeactivateOnlineLicense();
                }
            }
            catch (Exception ex)
            {
                LastMessage = "Deactivation failed: " + ex.Message;
            }
        }

        /// <summary>
        /// Stores a cleaned number and key without contacting the server; on the next heartbeat the
        /// old token no longer matches, and a refresh fetches one for the new number.
        /// </summary>
        public static void SetLicense(string licenseNumber, string authKey)
        {
            LicenseNumber = DigitsOnly(licenseNumber);
            AuthKey = DigitsOnly(authKey);
            SaveSettings();
        }

        #endregion

        #region Token validation

        /// <summary>
        /// Checks the token signature against each public key in order, ignoring per-key errors,
        /// and fails if none verifies. When machine data is present, it must carry the same
        /// signature bytes as the token and be signed by the same key, which ties the machine
        /// binding to this exact token.
        /// </summary>
        private static void VerifySignatures(GetToken_Response response)
        {
            if (response is null)
            {
                throw new ArgumentNullException(nameof(response), "License response is null.");
            }
            if (response.Token == null)
            {
                throw new ArgumentNullException(nameof(response.Token), "License token is null.");
            }
            if (response.Signature == null || response.Signature.Length == 0)
            {
                throw new ArgumentException("License token signature is missing.", nameof(response.Signature));
            }

            string matchingKey = null;
            foreach (string key in publicKeys)
            {
                try
                {
                    if (bbApp.Crypto.VerifyJsonSignatureAsync<Token>(response.Token, response.Signature, key).GetAwaiter().GetResult())
                    {
                        matchingKey = key;
                        break;
                    }
                }
                catch (Exception)
                {
                }
            }

            if (matchingKey == null)
            {
                throw new InvalidOperationException("License token signature is invalid.");
            }

            if (response.Machine != null)
            {
                if (response.MachineSignature == null || response.MachineSignature.Length == 0)
                {
                    throw new InvalidOperationException("Machine signature is missing.");
                }
                if (!response.Signature.AsSpan().SequenceEqual(response.Machine.TokenSignature))
                {
                    throw new InvalidOperationException("Machine data does not belong to the license token.");
                }

                bool valid;
                try
                {
                    valid = bbApp.Crypto.VerifyJsonSignatureAsync<Token_Machine>(response.Machine, response.MachineSignature, matchingKey).GetAwaiter().GetResult();
                }
                catch (Exception ex)
                {
                    throw new InvalidOperationException("Machine signature verification failed: " + ex.Message);
                }
                if (!valid)
                {
                    throw new InvalidOperationException("Machine signature is invalid.");
                }
            }
        }

        /// <summary>
        /// Builds the identity the token was issued for and compares it with this machine; a score
        /// below 2 rejects the token. Tokens without machine data pass unchecked here.
        /// </summary>
        private static void VerifyMachine(GetToken_Response response)
        {
            if (response?.Machine == null)
            {
                return;
            }

            MachineIdentity expected = MachineIdentity.Create(response.Machine.OsMachineId, response.Machine.MachineName, response.Machine.MACAddress, string.Empty);
            MachineIdentity current = new MachineIdentity();
            double score = current.Compare(expected, false);
            if (score < 2d)
            {
                throw new Exception($"The license token is bound to another machine (match score {score:F2}).");
            }
        }

        /// <summary>
        /// Checks run in this order: null checks, application ID, signatures, then binding. A token
        /// with machine data is bound by VerifyMachine and skips the instance check; a token
        /// without it must name this installation's instance ID.
        /// </summary>
        private static void ValidateResponse(GetToken_Response response)
        {
            if (response is null)
            {
                throw new ArgumentNullException(nameof(response), "License response is null.");
            }
            if (response.Token == null)
            {
                throw new ArgumentNullException(nameof(response.Token), "License token is null.");
            }

            if (response.Token.AppID != AppId)
            {
                throw new Exception($"Offline token refers to ApplicationID '{response.Token.AppID}' but ApplicationID is: {AppId}");
            }

            VerifySignatures(response);

            // A machine-bound token may come from another instance's entry, as ImportOfflineTokens
            // allows, so only the machine comparison applies.
            if (response.Machine != null)
            {
                VerifyMachine(response);
                return;
            }

            if (response.Token.InstanceID != InstanceId)
            {
                throw new Exception($"Offline token instance '{response.Token.InstanceID}' mismatch for this machine. Expected: {InstanceId}");
            }
        }

        /// <summary>
        /// Token má kredit delší než 20 hodin
        /// </summary>
        private static bool HasSufficientCredit(Token token)
        {
            // 1200 minutes is 20 hours. Example: credit ending 21 h from now gives 1260 minutes
            // and true, while 19 h gives 1140 and false.
            return (token.UtcCredit - DateTime.UtcNow).TotalMinutes > 1200d;
        }

        #endregion

        #region Files

        /// <summary>
        /// Stored responses are JSON encrypted with the API key, so files written under a different
        /// key cannot be read as encrypted text.
        /// </summary>
        private static string SerializeResponse(GetToken_Response response)
        {
            return LicenseCrypto.Encrypt(JsonSerializer.Serialize(response), ApiKey);
        }

        /// <summary>
        /// Tries the encrypted form first, then plain JSON; blank content, or content that neither
        /// form parses, gives null, so callers must handle null.
        /// </summary>
        private static GetToken_Response DeserializeResponse(string content)
        {
            if (string.IsNullOrWhiteSpace(content))
            {
                return null;
            }

            try
            {
                GetToken_Response response = JsonSerializer.Deserialize<GetToken_Response>(LicenseCrypto.Decrypt(content, ApiKey));
                if (response is not null)
                {
                    return response;
                }
            }
            catch
            {
            }

            try
            {
                return JsonSerializer.Deserialize<GetToken_Response>(content);
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// Saves to the offline folder only when asked, when the response is machine-bound and when
        /// the folder exists. Otherwise, or if that save throws, it replaces the data file. Any
        /// other error is logged and reported as Failed, not thrown.
        /// </summary>
        private static SaveResult SaveToken(GetToken_Response response, bool preferOffline)
        {
            try
            {
                if (response is null)
                {
                    throw new ArgumentNullException(nameof(response), "License response to save is null.");
                }
                if (response.Token == null)
                {
                    throw new ArgumentNullException(nameof(response.Token), "License token to save is null.");
                }

                if (preferOffline && response.Machine != null && !string.IsNullOrEmpty(offlineFolder))
                {
                    try
                    {
                        SaveOfflineToken(response);
                        return SaveResult.SavedOffline;
                    }
                    catch (Exception ex)
                    {
                        Console.WriteLine("Error saving offline license token: " + ex.Message);
                    }
                }

                // The old data file is removed before writing, so a failed write leaves no data
                // file instead of the old one.
                DeleteLicenseDataFile();
                File.WriteAllText(licenseDataFile, SerializeResponse(response));
                return SaveResult.SavedToDataFile;
            }
            catch (Exception ex)
            {
                Console.WriteLine("Error saving license to file: " + ex.Message);
                return SaveResult.Failed;
            }
        }

        /// <summary>
        /// A missing file is not an error; delete errors are only logged.
        /// </summary>
        private static void DeleteLicenseDataFile()
        {
            try
            {
                if (File.Exists(licenseDataFile))
                {
                    File.Delete(licenseDataFile);
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine("Error clearing license file: " + ex.Message);
            }
        }

        /// <summary>Vrací nejnovější platný token z uložených *.json souborů ve složce offline licencí</summary>
        private static Token FindNewestOfflineToken()
        {
            try
            {
                if (string.IsNullOrEmpty(offlineFolder))
                {
                    return null;
                }

                if (!Directory.Exists(offlineFolder))
                {
                    return null;
                }

                // File names start with the timestamp that SaveOfflineToken writes, so sorting
                // names in descending order puts the latest save first, provided that timestamp
                // format sorts in time order.
                string[] files = Directory.GetFiles(offlineFolder, "*.json");
                Array.Sort(files);
                Array.Reverse(files);

                foreach (string file in files)
                {
                    try
                    {
                        GetToken_Response response = DeserializeResponse(File.ReadAllText(file));
                        if (response?.Token == null)
                        {
                            continue;
                        }

                        // A file that fails decryption or validation is logged and skipped, and
                        // the next file in order is tried.
                        ValidateResponse(response);

                        // Tokens whose credit has ended are skipped even if they are still before
                        // expiry, so an offline token is used only while it has credit.
                        if (response.Token.UtcCredit <= DateTime.UtcNow)
                        {
                            continue;
                        }

                        return response.Token;
                    }
                    catch (Exception ex)
                    {
                        Console.WriteLine("Skipping token file " + Path.GetFileName(file) + ": " + ex.Message);
                    }
                }

                return null;
            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// An offline token takes priority over the online data file, and when one is found its
        /// license number replaces the one from settings. A data file that cannot be read or
        /// validated is deleted, and CurrentToken stays null.
        /// </summary>
        private static void LoadLicense()
        {
            try
            {
                CurrentToken = null;
                Token offlineToken = FindNewestOfflineToken();
                if (offlineToken != null)
                {
                    CurrentToken = offlineToken;
                    LicenseNumber = offlineToken.LicenseNumber;
                    IsOfflineToken = true;
                    return;
                }

                if (!File.Exists(licenseDataFile))
                {
                    return;
                }

                GetToken_Response response = DeserializeResponse(File.ReadAllText(licenseDataFile));
                if (response is null)
                {
                    throw new Exception("Deserialized license response is null.");
                }

                ValidateResponse(response);
                CurrentToken = response.Token;
                IsOfflineToken = false;
            }
            catch (Exception ex)
            {
                Console.WriteLine("Error loading license from file: " + ex.Message);
                DeleteLicenseDataFile();
            }
        }

        #endregion

        #region Online token

        /// <summary>
        /// Walks the inner-exception chain, so a network fault wrapped by the HTTP layer still
        /// counts; cancellation is treated as a network fault too.
        /// </summary>
        private static bool IsNetworkError(Exception ex)
        {
            if (ex is HttpRequestException)
            {
                return true;
            }
            if (ex is SocketException)
            {
                return true;
            }
            if (ex is TaskCanceledException)
            {
                return true;
            }
            if (ex.InnerException != null && IsNetworkError(ex.InnerException))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Fetches, validates and installs a new token, then re-evaluates state. Exceptions reach
        /// the caller after IsOffline is updated, and a response that fails validation throws
        /// before CurrentToken changes.
        /// </summary>
        private static async Task RefreshTokenAsync()
        {
            Console.WriteLine("Requesting license token from server.");

            GetToken_Response response;
            try
            {
                response = await RequestTokenAsync(LicenseNumber, AuthKey, InstanceId, AppId, OsMachineId, MachineName, UserName, MacAddress);
                IsOffline = false;
            }
            catch (Exception ex)
            {
                if (IsNetworkError(ex))
                {
                    IsOffline = true;
                }
                throw;
            }

            ValidateResponse(response);
            CurrentToken = response.Token;
            IsOfflineToken = false;
            // A token with 20 hours of credit or less is used but not written to disk.
            if (HasSufficientCredit(CurrentToken))
            {
                SaveToken(response, false);
            }

            bool needsRefresh = false;
            // Updates State and the credit properties for the new token; the refresh flag set here
            // is not read.
            EvaluateToken(ref needsRefresh);
        }

        #endregion

        #region Offline token exchange

        /// <summary>
        /// Replaces characters that are invalid in file names with '_' and cuts the result to 64
        /// characters; empty input gives unknown. Example: "A/B" becomes "A_B".
        /// </summary>
        private static string SafeFileName(string name)
        {
            if (string.IsNullOrEmpty(name))
            {
                return "unknown";
            }

            char[] invalid = Path.GetInvalidFileNameChars();
            string result = new string(name.Select(ch => invalid.Contains(ch) ? '_' : ch).ToArray());
            if (result.Length <= 64)
            {
                return result;
            }
            return result.Substring(0, 64);
        }

        /// <summary>
        /// Sestaví zašifrovaný požadavek na offline token s metadaty tohoto stroje
        /// </summary>
        public static Token_OfflineRequest CreateOfflineRequest(string workstation, int requestedMinutes = 0)
        {
            if (string.IsNullOrEmpty(InstanceId))
            {
                throw new Exception("Instance is not assigned.");
            }
            if (string.IsNullOrEmpty(AppId))
            {
                throw new Exception("Application is not configured.");
            }

            // A blank workstation is sent as empty, and the file name then uses the machine name
            // instead.
            string requestJson = JsonSerializer.Serialize(new GetToken_Request()
            {
                InstanceID = InstanceId,
                AppID = AppId,
                LicenseNumber = LicenseNumber,
                AuthKey = AuthKey,
                OsMachineId = OsMachineId,
                MachineName = MachineName,
                UserName = UserName,
                MACAddress = MacAddress,
                Workstation = string.IsNullOrWhiteSpace(workstation) ? string.Empty : workstation.Trim(),
                RequestedMinutes = requestedMinutes,
                QuickSearchIndex = string.Empty
            }, new JsonSerializerOptions() { WriteIndented = true });

            if (string.IsNullOrEmpty(ApiKey))
            {
                throw new Exception("License server key is not initialized.");
            }

            // The encrypted text is returned as UTF-8 bytes under a name of the form
            // <timestamp>_<AppId>_<name>.<extension>.
            string cipher = LicenseCrypto.Encrypt(requestJson, ApiKey);
            string safeName = string.IsNullOrWhiteSpace(workstation) ? SafeFileName(MachineName) : SafeFileName(workstation);
            DateTime now = DateTime.UtcNow;
            string timestamp = now.ToString(Settings.FILENAME_TIMESTAMP_FORMAT);
            string fileName = $"{timestamp}_{AppId}_{safeName}.{Settings.ENCRYPTED_PAYLOAD_EXTENSION}";

            return new Token_OfflineRequest()
            {
                Filename = fileName,
                Data = Encoding.UTF8.GetBytes(cipher)
            };
        }

        /// <summary>
        /// Načte soubor s offline tokeny a převezme token určený pro tento stroj
        /// </summary>
        public static void ImportOfflineTokens(string filePath)
        {
            if (string.IsNullOrEmpty(ApiKey))
            {
                throw new Exception("License server key is not initialized.");
            }
            if (string.IsNullOrEmpty(InstanceId))
            {
                throw new Exception("Instance is not assigned.");
            }
            if (!File.Exists(filePath))
            {
                throw new Exception("File not found: " + filePath);
            }

            // The file is decrypted with the API key and holds a license number, an auth key and a
            // map of token responses keyed by instance ID.
            OfflineTokens tokens = JsonSerializer.Deserialize<OfflineTokens>(LicenseCrypto.Decrypt(File.ReadAllText(filePath), ApiKey));
            if (tokens == null)
            {
                throw new Exception("Error reading the encrypted license file.");
            }
            if (tokens.Tokens == null || tokens.Tokens.Count == 0)
            {
                throw new Exception("The license file contains no tokens.");
            }

            // Selection runs in three passes and stops at the first candidate that passes
            // ValidateResponse. First comes this instance's own entry, then another entry bound to
            // a machine with the same name (ignoring case), then any other machine-bound entry,
            // which VerifyMachine must still accept.
            GetToken_Response selected = null;
            try
            {
                // The exact entry may lack machine data, in which case ValidateResponse requires
                // its instance ID to match this installation.
                if (tokens.Tokens.TryGetValue(InstanceId, out GetToken_Response exact) && exact is not null)
                {
                    ValidateResponse(exact);
                    selected = exact;
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine("Error matching instance " + InstanceId + ": " + ex.Message);
            }

            if (selected is null)
            {
                foreach (KeyValuePair<string, GetToken_Response> pair in tokens.Tokens)
                {
                    GetToken_Response candidate = pair.Value;
                    // Entries without machine data are skipped in both fallback passes.
                    if (candidate?.Machine != null && !(pair.Key == InstanceId) && candidate.Machine.MachineName.Equals(MachineName, StringComparison.OrdinalIgnoreCase))
                    {
                        try
                        {
                            ValidateResponse(candidate);
                            selected = candidate;
                            break;
                        }
                        catch (Exception ex)
                        {
                            Console.WriteLine("Error on matching MachineName " + pair.Key + ": " + ex.Message);
                        }
                    }
                }
            }

            if (selected is null)
            {
                foreach (KeyValuePair<string, GetToken_Response> pair in tokens.Tokens)
                {
                    GetToken_Response candidate = pair.Value;
                    if (candidate?.Machine != null && !(pair.Key == InstanceId) && !candidate.Machine.MachineName.Equals(MachineName, StringComparison.OrdinalIgnoreCase))
                    {
                        try
                        {
                            ValidateResponse(candidate);
                            selected = candidate;
                            break;
                        }
                        catch (Exception ex)
                        {
                            Console.WriteLine("Error on matching workstation " + pair.Key + ": " + ex.Message);
                        }
                    }
                }
            }

            if (selected is null)
            {
                throw new Exception("No valid token found for this machine.");
            }

            // The license number and key come from the file rather than from the chosen token, and
            // they are saved before the token is installed.
            LicenseNumber = tokens.LicenseNumber;
            AuthKey = tokens.AuthKey;
            SaveSettings();
            CurrentToken = selected.Token;
            // IsOfflineToken is true only when the token reached the offline folder; a token saved
            // to the data file is treated like an online one.
            IsOfflineToken = SaveToken(selected, true) == SaveResult.SavedOffline;
        }

        /// <summary>
        /// Vytvoří offline požadavek a otevře stránku licenčního serveru s jeho daty
        /// </summary>
        internal static void OpenOfflineRequestPage(string workstation = "", int requestedMinutes = 0)
        {
            // Converts the request bytes to URL-safe Base64: '+' becomes '-', '/' becomes '_', and
            // trailing '=' are dropped. Example: "ab+/==" becomes "ab-_".
            string data = Convert.ToBase64String(CreateOfflineRequest(workstation, requestedMinutes).Data).Replace('+', '-').Replace('/', '_').TrimEnd('=');
            string url = $"{ServerUrl}offline/request?app={Uri.EscapeDataString(AppId)}&data={data}";
            Process.Start(new ProcessStartInfo() { FileName = url, UseShellExecute = true });
        }

        #endregion

        #region Background check

        /// <summary>
        /// Setting true also requests a fast cycle, so the delay after the current round is 3000 ms
        /// instead of 10000 ms; setting false leaves the fast flag unchanged.
        /// </summary>
        public static bool CheckRequested
        {
            get { lock (syncRoot) { return checkRequested; } }
            set
            {
                lock (syncRoot)
                {
                    checkRequested = value;
                    if (value)
                    {
                        fastCycleRequested = true;
                    }
                }
            }
        }

        public static bool FastCycleRequested { get { lock (syncRoot) { return fastCycleRequested; } } set { lock (syncRoot) { fastCycleRequested = value; } } }

        /// <summary>
        /// Požádá smyčku na pozadí o kontrolu verze licence; úloha skončí výsledkem kontroly
        /// </summary>
        public static Task<bool> RequestCheckAsync()
        {
            // Returns false at once if the loop never started. Otherwise, all callers before the
            // next check share one waiter, and the flags make the loop run the check on its next
            // round and shorten the delay after that round.
            lock (syncRoot)
            {
                if (backgroundLoop == null)
                {
                    return Task.FromResult(false);
                }
                if (checkWaiter == null)
                {
                    // Continuations run asynchronously, so awaiting callers do not resume inside
                    // the loop's finally block.
                    checkWaiter = new TaskCompletionSource<bool>(TaskCreationOptions.RunContinuationsAsynchronously);
                }
                Task<bool> task = checkWaiter.Task;
                checkRequested = true;
                fastCycleRequested = true;
                return task;
            }
        }

        /// <summary>
        /// Returns false when there is no number or token, or when the call fails, and true when a
        /// check ran. Server error 101 clears the license and also returns true.
        /// </summary>
        private static async Task<bool> CheckVersionAsync()
        {
            try
            {
                if (string.IsNullOrWhiteSpace(LicenseNumber) || CurrentToken == null)
                {
                    return false;
                }

                bbHttpSharedClient client = new bbHttpSharedClient(ServerUrl);
                GetVersion_Request request = new GetVersion_Request();
                request.LicenseNumber = LicenseNumber;
                request.AuthKey = AuthKey;
                GetVersion_Response response = await Controller.GetVersion.CallAsync(client, request, CreateHeaders());

                if (response.Version != LicenseVersion)
                {
                    // 4320 minutes is 72 hours. Example: a 2160-minute token is refreshed on a
                    // version change, while a 5000-minute token is kept; a failed refresh makes
                    // the check return false.
                    if (CurrentToken != null && CurrentToken.TokenMinutes > 4320)
                    {
                        LastMessage = "The license version changed; the current token stays valid.";
                        return true;
                    }

                    LastMessage = $"The license version changed from {LicenseVersion} to {response.Version}; refreshing token.";
                    await RefreshTokenAsync();
                }
                return true;
            }
            catch (bbHttpAPIException ex) when (ex.ErrorCode == 101)
            {
                // Error 101 is handled the same way as in HeartbeatAsync: number, key, token and
                // data file are dropped, and the state becomes NotLicensed.
                LicenseNumber = string.Empty;
                AuthKey = string.Empty;
                CurrentToken = null;
                SaveSettings();
                DeleteLicenseDataFile();
                State = LicenseState.NotLicensed;
                LastMessage = "License number not found on licensing server; web panel or remote app could not be started until reactivation.";
                LastMessageCode = bbLicenseMessageCode.NotFoundOnServer;
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Starts the loop once; firstCheck is created under the same lock, so WaitForFirstCheck
        /// sees it as soon as the loop exists.
        /// </summary>
        private static void StartBackgroundLoop()
        {
            lock (syncRoot)
            {
                if (backgroundLoop != null)
                {
                    return;
                }
                firstCheck = new TaskCompletionSource<bool>();
                backgroundLoop = Task.Run(BackgroundLoopAsync);
            }
        }

        /// <summary>
        /// Runs forever: each round does a heartbeat, then any requested version check, then waits.
        /// The outer catch swallows every error, so nothing stops the loop.
        /// </summary>
        private static async Task BackgroundLoopAsync()
        {
            bool firstRound = true;
            while (true)
            {
                try
                {
                    try
                    {
                        await HeartbeatAsync();
                        if (CheckRequested)
                        {
                            // The flag is cleared before the check runs. A request that arrives
                            // during the check starts another check next round, but its caller
                            // gets this check's result because the waiter is still shared.
                            CheckRequested = false;
                            bool result = false;
                            try
                            {
                                result = await CheckVersionAsync();
                            }
                            finally
                            {
                                // The waiter is taken and cleared under the lock and completed
                                // outside it, so later requests get a fresh waiter.
                                TaskCompletionSource<bool> waiter;
                                lock (syncRoot)
                                {
                                    waiter = checkWaiter;
                                    checkWaiter = null;
                                }
                                waiter?.TrySetResult(result);
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        Console.WriteLine("License check error: " + ex.Message);
                    }
                    finally
                    {
                        // After the first round, whether it succeeded or not, first-check waiters
                        // are released, and a loaded token triggers a version check on the next
                        // round.
                        if (firstRound)
                        {
                            firstRound = false;
                            firstCheck.TrySetResult(true);
                            if (CurrentToken != null)
                            {
                                CheckRequested = true;
                            }
                        }
                    }

                    // Example: after RequestCheckAsync the fast flag gives one 3000 ms delay, then
                    // 10000 ms again; a number that is not yet licensed keeps the 3000 ms delay on
                    // every round.
                    int delay = HeartbeatIntervalMs;
                    if (FastCycleRequested)
                    {
                        FastCycleRequested = false;
                        delay = FastHeartbeatIntervalMs;
                    }
                    if (HasLicenseNumber && !IsLicensed)
                    {
                        delay = FastHeartbeatIntervalMs;
                    }
                    await Task.Delay(delay);
                }
                catch
                {
                }
            }
        }

        /// <summary>
        /// Holds syncRoot for the whole evaluation, so state, message and credit fields change
        /// together.
        /// </summary>
        private static void EvaluateToken(ref bool needsRefresh)
        {
            lock (syncRoot)
            {
                EvaluateTokenCore(ref needsRefresh);
            }
        }

        /// <summary>
        /// Sets State and the message from the current token and raises needsRefresh when a new
        /// token is needed. A missing token, a wrong number, ended license credit or an expired
        /// token make the state Invalid. Ended token credit only asks for a refresh, and the state
        /// stays Valid until expiry.
        /// </summary>
        private static void EvaluateTokenCore(ref bool needsRefresh)
        {
            if (token == null)
            {
                needsRefresh = true;
                State = LicenseState.Invalid;
                return;
            }

            // A token for another number is dropped. Example: after SetLicense with a new number,
            // the old token fails here and the next refresh fetches one for the new number.
            if (token.LicenseNumber != LicenseNumber)
            {
                CurrentToken = null;
                needsRefresh = true;
                State = LicenseState.Invalid;
                LastMessage = "The license token belongs to a different license number.";
                LastMessageCode = bbLicenseMessageCode.WrongLicenseNumber;
                return;
            }

            if (CurrentToken != null)
            {
                LastMessage = "The license token is valid.";
                LastMessageCode = bbLicenseMessageCode.TokenValid;
                // The field is written directly because the lock is already held;
                // CheckVersionAsync compares the server version against this value.
                licenseVersion = token.LicenseVersion;
                LicenseCreditUtc = CurrentToken.UtcLicenseCredit;
                TokenCreditUtc = token.UtcCredit;
                TokenCreditSufficient = HasSufficientCredit(CurrentToken);

                if (CurrentToken.UtcLicenseCredit <= DateTime.UtcNow)
                {
                    State = LicenseState.Invalid;
                    LastMessage = "The license has expired.";
                    LastMessageCode = bbLicenseMessageCode.LicenseExpired;
                    needsRefresh = true;
                    return;
                }

                if (CurrentToken.UtcExpiry <= DateTime.UtcNow)
                {
                    State = LicenseState.Invalid;
                    LastMessage = "The license token has expired.";
                    LastMessageCode = bbLicenseMessageCode.TokenExpired;
                    needsRefresh = true;
                    return;
                }

                // Between the end of credit and expiry, the license stays usable while refreshes
                // are retried each round.
                if (CurrentToken.UtcCredit <= DateTime.UtcNow)
                {
                    LastMessage = $"Token credit ended at {CurrentToken.UtcCredit}, token expires at {CurrentToken.UtcExpiry}, license credit ends at {CurrentToken.UtcLicenseCredit}.";
                    needsRefresh = true;
                }

                State = LicenseState.Valid;
            }
        }

        /// <summary>
        /// With no license number, it either stops at the deactivated state or looks the license up
        /// by instance ID. A license that is found and activated is adopted, and evaluation
        /// continues in the same call, refreshing unless the loaded token already belongs to that
        /// number. With a number, it evaluates the token and refreshes only when needed; a failed
        /// refresh keeps the old state unless the error is 101.
        /// </summary>
        internal static async Task HeartbeatAsync()
        {
            if (string.IsNullOrWhiteSpace(LicenseNumber))
            {
                if (IsDeactivated)
                {
                    LastMessage = "The license is deactivated.";
                    LastMessageCode = bbLicenseMessageCode.Deactivated;
                    State = LicenseState.NotLicensed;
                    return;
                }

                try
                {
                    GetMyLicense_Response response = await GetMyLicenseAsync(InstanceId);
                    IsOffline = false;
                    if (response.Found && response.Activated)
                    {
                        LicenseNumber = response.LicenseNumber;
                        AuthKey = response.AuthKey;
                        SaveSettings();
                        LastMessage = "The license was loaded from the server.";
                        LastMessageCode = bbLicenseMessageCode.LoadedFromServer;
                    }
                    else
                    {
                        if (response.Found)
                        {
                            LastMessage = "The license is waiting for activation.";
                            LastMessageCode = bbLicenseMessageCode.WaitingForActivation;
                            State = LicenseState.NotLicensed;
                            return;
                        }
                        LastMessage = "Licence nebyla nalezena nebo neexistuje pro toto id,key";
                        LastMessageCode = bbLicenseMessageCode.NoLicense;
                        State = LicenseState.NotLicensed;
                        return;
                    }
                }
                catch (Exception ex)
                {
                    // Any failure of the lookup, network or not, is reported as no license; only
                    // IsOffline marks the network case.
                    if (IsNetworkError(ex))
                    {
                        IsOffline = true;
                    }
                    LastMessage = "Licence nebyla nalezena nebo neexistuje pro toto id,key";
                    LastMessageCode = bbLicenseMessageCode.NoLicense;
                    State = LicenseState.NotLicensed;
                    return;
                }
            }

            bool needsRefresh = false;
            EvaluateToken(ref needsRefresh);
            if (!needsRefresh)
            {
                return;
            }

            try
            {
                await RefreshTokenAsync();
                EvaluateToken(ref needsRefresh);
            }
            catch (bbHttpAPIException ex) when (ex.ErrorCode == 101) // License doesn't exist
            {
                LicenseNumber = string.Empty;
                AuthKey = string.Empty;
                CurrentToken = null;
                SaveSettings();
                DeleteLicenseDataFile();
                State = LicenseState.NotLicensed;
                LastMessage = "License number not found on licensing server; web panel or remote app could not be started until reactivation.";
                LastMessageCode = bbLicenseMessageCode.NotFoundOnServer;
            }
            catch (Exception ex)
            {
                // Other errors keep the current token and state, and the next round retries, 3000
                // ms later while a number is set but the license is not valid.
                if (IsNetworkError(ex))
                {
                    LastMessage = "The licensing server is unreachable.";
                    LastMessageCode = bbLicenseMessageCode.ServerUnreachable;
                }
                else
                {
                    LastMessage = ex.Message;
                }
            }
        }

        #endregion
    }
}
