/*
 * Holds the app's localization state. It tracks the original and current language, keeps
 * translated texts per language in memory and stores them as JSON under "loc" in app storage. It
 * also holds the display time zone, flag images read from embedded resources, and the list of
 * languages that can be chosen, taken from stored server info. Changing the language or time zone,
 * loading a pack, or receiving new server info bumps a version counter and raises Changed so
 * observers can refresh. Initialize must run before any text, pack or language-list member, which
 * otherwise throw. A single _lock guards in-memory state, _saveLock keeps file writes in order,
 * and synchronization is delegated to API when it is set.
 */
using lornerex.App.Server.Localization;
using lornerex.App.Storage;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Text;
using System.Text.Json;
using System.Threading.Tasks;

namespace lornerex.App.Localization;

public class bbLocalization
{
    public bbLocClient_ths API { get; set; }
    public bool Configured => API != null;
    /// <summary>
    /// When API is null the null-conditional call yields null and a completed task is returned, so
    /// callers can await without checking Configured first.
    /// </summary>
    public Task SynchronizeAsync() => API?.SynchronizeAsync() ?? Task.CompletedTask;
    public Task DeveloperSynchronizeAsync(string devPassword, bbAppProgress_ths p = null) => API?.DeveloperSynchronizeAsync(devPassword, p) ?? Task.CompletedTask;
    #region Language Flags

    /// <summary>
    /// Maps lowercase two-letter language codes to the country code whose flag is shown, e.g. "cs"
    /// -&gt; "cz" and "en" -&gt; "gb"; languages not listed have no flag.
    /// </summary>
    private static readonly Dictionary<string, string> _flagMap = new()
    {
        { "be", "by" }, { "bg", "bg" }, { "bs", "ba" }, { "cs", "cz" }, { "da", "dk" },
        { "de", "de" }, { "el", "gr" }, { "en", "gb" }, { "es", "es" }, { "et", "ee" },
        { "fi", "fi" }, { "fr", "fr" }, { "ga", "ie" }, { "hr", "hr" }, { "hu", "hu" },
        { "is", "is" }, { "it", "it" }, { "lt", "lt" }, { "lv", "lv" }, { "mk", "mk" },
        { "mt", "mt" }, { "nl", "nl" }, { "no", "no" }, { "pl", "pl" }, { "pt", "pt" },
        { "ro", "ro" }, { "ru", "ru" }, { "sk", "sk" }, { "sl", "si" }, { "sq", "al" },
        { "sr", "rs" }, { "sv", "se" }, { "tr", "tr" }, { "uk", "ua" },
    };

    public string GetFlagCode(string languageCode)
    {
        if (string.IsNullOrEmpty(languageCode)) return null;
        // Lowercasing the input makes the lookup case-insensitive; null, empty and unknown codes
        // all give null.
        return _flagMap.TryGetValue(languageCode.ToLowerInvariant(), out var code) ? code : null;
    }

    // flag images to byte array, in cache
    private readonly Dictionary<string, byte[]> _flagCache = new Dictionary<string, byte[]>();

    /// <summary>
    /// Returns the bytes of the PNG resource whose name ends with ".Flags.&lt;flag&gt;.png", or
    /// null when there is none; results are cached per flag code, not per language code.
    /// </summary>
    public byte[] GetFlagImage(string languageCode)
	{
		var flagCode = GetFlagCode(languageCode);
		if (flagCode == null) return null;

		// The lock only protects the dictionary, so two threads that miss at once both read the
		// resource and store the same bytes.
		lock (_lock) { if (_flagCache.TryGetValue(flagCode,out var _cache)) return _cache; }

		byte[] arr = null;
		try
		{
			var assembly = typeof(bbLocalization).Assembly;
			// look under .Flags. so that other resources named <code>.png don't match
			var resourceName = "";
            foreach (var n in assembly.GetManifestResourceNames())
            {
                // The first matching resource name wins, and case is ignored.
                if (n.EndsWith(".Flags." + flagCode + ".png", StringComparison.OrdinalIgnoreCase)) { resourceName = n; break; }
            }
            // An empty name means no resource matched, so arr stays null and that null is cached.
            if (resourceName!="")
            {
                using var stream = assembly.GetManifestResourceStream(resourceName);
                if (stream != null)
                {
                    using var ms = new MemoryStream();
                    stream.CopyTo(ms);
                    arr = ms.ToArray();
                }
            }
		}
		catch { arr = null; }

		lock (_lock) { _flagCache[flagCode] = arr; } // cache even null (missing)
		return arr;
    }
    #endregion

    #region Change Notification

    /// <summary>
    /// Read with Volatile and changed with Interlocked, so Version can be polled from any thread
    /// without taking _lock.
    /// </summary>
    private int _version = 1;

    public event Action Changed;
    public int Version => System.Threading.Volatile.Read(ref _version);

    private void BumpVersion() // never 0 = initial
    {
        // Increment wraps from int.MaxValue to int.MinValue; if the counter later reaches 0, a
        // second increment moves it on, e.g. -1 -> 0 -> 1.
        if (System.Threading.Interlocked.Increment(ref _version) == 0)
            System.Threading.Interlocked.Increment(ref _version);
    }

    private void RaiseChanged()
    {
        BumpVersion();
        // Handler exceptions are swallowed so a failing subscriber cannot break the setter or load
        // that raised the event; handlers after the one that threw do not run.
        try { Changed?.Invoke(); } catch { }
    }

    #endregion

    #region Time Zone

    /// <summary>
    /// The machine's local zone is used until a value is set or restored.
    /// </summary>
    private TimeZoneInfo _timeZone = TimeZoneInfo.Local;
    private static readonly bbSetting<string> _settingTimeZone = new bbSetting<string>("1f5e1f3f-eab4-46d4-b788-18b0b02a966e", "", "Loc.TimeZone");
    /// <summary>
    /// Stays false until RestoreTimeZoneAsync runs, and until then TimeZone changes are not
    /// persisted.
    /// </summary>
    private bool _rememberTimeZone;

    public TimeZoneInfo TimeZone
    {
        get { lock (_lock) { return _timeZone; } }
        set
        {
            // A null value is ignored and the current zone is kept.
            if (value == null) return;
            bool changed;
            lock (_lock)
            {
                // Zones are compared by Id, so assigning an equal zone does not raise Changed or
                // write the setting.
                changed = _timeZone.Id != value.Id;
                _timeZone = value;
            }
            if (changed)
            {
                RaiseChanged();
                if (_rememberTimeZone) _settingTimeZone.SetValueAsync(value.Id); // remember en background
            }
        }
    }

    public async Task RestoreTimeZoneAsync()
    {
        // Set before the stored value is read, so later changes are saved even when nothing was
        // stored.
        _rememberTimeZone = true;
        var id = await _settingTimeZone.GetValueAsync();
        if (string.IsNullOrEmpty(id)) return;
        // Assigning through the setter raises Changed when the restored zone differs from the
        // current one; an Id that cannot be found leaves the zone unchanged.
        try { TimeZone = TimeZoneInfo.FindSystemTimeZoneById(id); }
        catch { /* timezone no longer has tzdata? ok then Local */ }
    }

    public DateTime ToDisplayTime(DateTime utc)
    {
        // Kind is overwritten, not converted, so a Local or Unspecified value is treated as if it
        // were already UTC.
        utc = DateTime.SpecifyKind(utc, DateTimeKind.Utc);
        return TimeZoneInfo.ConvertTimeFromUtc(utc, TimeZone);
    }

    public DateTime ToUtcTime(DateTime displayTime)
    {
        var zone = TimeZone;
        // Forcing Unspecified makes ConvertTimeToUtc read the value in zone; with Kind Local and a
        // non-local zone it would throw.
        displayTime = DateTime.SpecifyKind(displayTime, DateTimeKind.Unspecified);
        // For example, 02:30 inside a one-hour spring-forward gap becomes 03:30, because
        // ConvertTimeToUtc rejects invalid times.
        if (zone.IsInvalidTime(displayTime)) displayTime = displayTime.AddHours(1); // time in a gap -> shift forward
        return TimeZoneInfo.ConvertTimeToUtc(displayTime, zone);
    }

    #endregion

    #region Language

    private string _currentLanguage = "";
    private string _originalLanguage = "";
    /// <summary>
    /// Guards the languages, the text and culture caches, the time zone and the server info.
    /// </summary>
    private readonly object _lock = new object();
    /// <summary>
    /// Orders pack and hash file writes; where both locks are held, _saveLock is taken first and
    /// _lock inside it.
    /// </summary>
    private readonly object _saveLock = new object();
    private static readonly bbSetting<string> _settingLanguage = new bbSetting<string>("14bce59f-83a1-48ca-b213-3f95777fff5b", "", "Loc.CurrentLanguage");
    private bool _rememberLanguage;
    /// <summary>
    /// Language code -&gt; (text id -&gt; translated text); an entry can be an empty dictionary
    /// when no pack file could be read.
    /// </summary>
    private readonly Dictionary<string, Dictionary<string, string>> _cache = new Dictionary<string, Dictionary<string, string>>();
    /// <summary>
    /// Languages whose pack was already read from storage, so LoadLanguage reads each language at
    /// most once until ReloadLanguage clears the mark.
    /// </summary>
    private readonly HashSet<string> _loadedLanguages = new HashSet<string>();
    private readonly Dictionary<string, CultureInfo> _cultureCache = new Dictionary<string, CultureInfo>();
    private readonly JsonSerializerOptions _jsonOptions = new JsonSerializerOptions { WriteIndented = true };

    public string CurrentLanguage
    {
        get
        {
            lock (_lock) return _currentLanguage;
        }
        set
        {
            // Throws ArgumentException for an invalid code before any state changes.
            var lang = ValidateLanguage(value);
            bool changed;
            lock (_lock)
            {
                changed = _currentLanguage != lang;
                _currentLanguage = lang;
            }
            if (changed)
            {
                RaiseChanged();
                if (_rememberLanguage) _settingLanguage.SetValueAsync(lang); // remember en background
                // When a non-empty pack arrives, LoadLanguageAsync raises Changed a second time so
                // texts refresh.
                LoadLanguageAsync(lang); // nahraj na pozadi --> until loaded, use the original language texts
            }
        }
    }

    public async Task RestoreLanguageAsync()
    {
        // Turns persistence on before restoring, so the restore and every later change are saved.
        _rememberLanguage = true;
        var language = await _settingLanguage.GetValueAsync();
        if (string.IsNullOrEmpty(language))
            return;
        // The setter validates again, so a stored code that no longer validates is dropped and the
        // current language stays.
        try { CurrentLanguage = language; }
        catch { /* language no longer available? ok then original language */ }
    }

    public string OriginalLanguage
    {
        get
        {
            lock (_lock) return _originalLanguage;
        }
    }

    public string ValidateLanguage(string language)
    {
        // Only two-letter codes pass, e.g. "CS" becomes "cs", while "eng", "" and null throw.
        if (string.IsNullOrEmpty(language) || language.Length != 2)
            throw new ArgumentException($"Invalid language code: '{language}'. Use 2-letter ISO code (e.g. 'cs', 'en').");

        var lower = language.ToLowerInvariant();
        try
        {
            // The CultureInfo is built only to test the code; which codes succeed depends on the
            // platform's culture data.
            new CultureInfo(lower);
            return lower;
        }
        catch
        {
            throw new ArgumentException($"Unknown language code: '{language}'.");
        }
    }

    /// <summary>
    /// Cached under the code as passed, so "CS" and "cs" get separate entries holding equal
    /// cultures; invalid codes throw and are not cached.
    /// </summary>
    public CultureInfo GetCultureInfo(string language)
    {
        lock (_lock) { if (_cultureCache.TryGetValue(language, out var _cache)) return _cache; }
        var cu = new CultureInfo(ValidateLanguage(language));
        lock (_lock) { _cultureCache[language] = cu; }
        return cu;
    }

    /// <summary>
    /// Built from CurrentLanguage on each read, through the culture cache.
    /// </summary>
    public CultureInfo CurrentCulture => GetCultureInfo(CurrentLanguage);
    #endregion

    #region Initialization

    private bool _initialized = false;

    /// <summary>
    /// Guards every member that needs the original language set.
    /// </summary>
    private void CheckInitialized()
    {
        if (!_initialized)
            throw new InvalidOperationException("bbLocalization is not initialized. Call Initialize() first.");
    }

    /// <summary>
    /// Repeated calls return early; if the app's original language fails validation, Initialize
    /// throws and the object stays uninitialized.
    /// </summary>
    public void Initialize()
    {
        if (_initialized)
            return;

        var originalLanguage = ValidateLanguage(bbApp.AppInfo.OriginalLanguage);
        lock (_lock)
        {
            _originalLanguage = originalLanguage;
            // Current starts equal to original, so lookups fall back to originalText until another
            // language is chosen and loaded.
            _currentLanguage = originalLanguage;
            _initialized = true;
        }
    }

    #endregion

    #region Text Management

    /// <summary>
    /// Reads a pack synchronously, at most once per language; a missing or unreadable file still
    /// marks the language as loaded, with empty texts.
    /// </summary>
    public void LoadLanguage(string language)
    {
        if (string.IsNullOrEmpty(language))
            return;

        lock (_lock)
        {
            if (_loadedLanguages.Contains(language))
                return;
        }

        // Storage is read outside the lock, so two threads may both read the file; the later write
        // stores the same content.
        var texts = LoadLanguageFromStorage(language);
        lock (_lock)
        {
            _cache[language] = texts;
            _loadedLanguages.Add(language);
        }
    }

    /// <summary>
    /// Loads a language pack from storage. If the language already has
    /// loaded texts, nothing is loaded. Raises Changed when the texts
    /// become visible.
    /// </summary>
    public async Task LoadLanguageAsync(string language)
    {
        if (string.IsNullOrEmpty(language))
            return;

        // This checks for non-empty texts rather than the loaded mark, so an empty entry left by a
        // failed synchronous read does not block this retry.
        lock (_lock) { if (_cache.TryGetValue(language, out var cur) && cur.Count > 0) return; } // already loaded

        Dictionary<string, string> texts;
        try
        {
            var storage = bbApp.Storage;
            if (!storage.IsSupported) return;
            var path = new bbPath("loc", language + ".json");
            // Returns without marking the language, so a later call tries again.
            if (!await storage.ExistsAsync(path)) return;
            var data = await storage.ReadAsync(path);
            texts = JsonSerializer.Deserialize<Dictionary<string, string>>(Encoding.UTF8.GetString(data)) ?? new Dictionary<string, string>();
        }
        catch { return; } // neplatna/nedostupna cache -> zustava puvodni jazyk

        // An empty pack neither replaces the cached entry nor raises Changed.
        if (texts.Count == 0) return;

        lock (_lock)
        {
            _cache[language] = texts;
            _loadedLanguages.Add(language);
        }
        RaiseChanged();
    }

    /// <summary>
    /// Reloads texts for a language (useful after adding new translations).
    /// </summary>
    public void ReloadLanguage(string language)
    {
        if (string.IsNullOrEmpty(language))
            return;

        lock (_lock)
        {
            // Clearing the mark makes LoadLanguage read the file again and replace the cached
            // texts.
            _loadedLanguages.Remove(language);
        }

        LoadLanguage(language);
        RaiseChanged(); // reloaded texts are visible NOW
    }

    /// <summary>
    /// Every failure path returns an empty dictionary, never null, so callers can cache the result
    /// directly.
    /// </summary>
    private Dictionary<string, string> LoadLanguageFromStorage(string language)
    {
        try
        {
            var storage = bbApp.Storage;
            if (!storage.IsSupported)
                return new Dictionary<string, string>();

            var path = new bbPath("loc", language + ".json");
            if (!storage.Exists(path))
                return new Dictionary<string, string>();

            var data = storage.Read(path);
            var json = Encoding.UTF8.GetString(data);
            return JsonSerializer.Deserialize<Dictionary<string, string>>(json) ?? new Dictionary<string, string>();
        }
        catch
        {
            return new Dictionary<string, string>();
        }
    }

    public string GetText(string id, string originalText, bbLocalizationPriority priority = bbLocalizationPriority.Optional)
    {
        // Forwards to the language-specific overload using the current language field.
        return GetText(_currentLanguage, id, originalText);
    }

    /// <summary>
    /// Returns originalText, or "" when it is null, whenever the language has no text for id; e.g.
    /// GetText("de", "Menu.File", "File") returns "File" until a de pack holds that id.
    /// </summary>
    public string GetText(string language, string id, string originalText)
    {
        CheckInitialized();
        // Makes sure the pack was read once before the lookup.
        LoadLanguage(language);
        lock (_lock)
        {
            if (_cache.TryGetValue(language, out var texts) && texts.TryGetValue(id, out var text))
                return text;
        }
        return originalText ?? "";
    }

    /// <summary>
    /// The pack is loaded first because the save writes the whole cached dictionary; without that,
    /// the file would be replaced by this single entry.
    /// </summary>
    public void SetText(string language, string id, string text)
    {
        CheckInitialized();
        LoadLanguage(language);
        lock (_lock)
        {
            if (!_cache.ContainsKey(language))
                _cache[language] = new Dictionary<string, string>();
            _cache[language][id] = text;
        }
        // Writes the full pack synchronously on every call and does not raise Changed.
        SaveLanguageToStorage(language);
    }

    private void SaveLanguageToStorage(string language)
    {
        try
        {
            var storage = bbApp.Storage;
            if (!storage.IsSupported)
                return;

            // Holding _saveLock across snapshot and write keeps concurrent saves of the same file
            // from interleaving.
            lock (_saveLock)
            {
                // snapshot pod _lock - SetText mutuje cache dict uvnitr _lock:
                // serializace mimo _lock snapshotu muze hazet "Collection was modified"
                Dictionary<string, string> snapshot;
                lock (_lock)
                {
                    if (!_cache.TryGetValue(language, out var texts))
                        return;
                    snapshot = new Dictionary<string, string>(texts);
                }

                var json = JsonSerializer.Serialize(snapshot, _jsonOptions);
                var data = Encoding.UTF8.GetBytes(json);
                // Writes loc/<language>.json, the file both loaders read.
                storage.Write(new bbPath("loc", language + ".json"), data);
            }
        }
        catch
        {
            // ignore storage failures
        }
    }

    /// <summary>
    /// Replaces the whole language pack from the server (synchronization),
    /// stores it to a file and stores the hash of the pack.
    /// </summary>
    /// <param name="language">A language code (eg "en")</param>
    /// <param name="texts">All language texts (Code -> text)</param>
    /// <param name="hash">Hash of the content of the pack from the server (can be null)</param>
    public void SetLanguagePack(string language, Dictionary<string, string> texts, string hash)
    {
        CheckInitialized();

        // Normalizes the code, so "EN" and "en" share one cache entry and one file.
        var lang = ValidateLanguage(language);
        lock (_lock)
        {
            // The copy keeps later caller changes out of the cache; null texts throws
            // ArgumentNullException before anything is stored.
            _cache[lang] = new Dictionary<string, string>(texts);
            _loadedLanguages.Add(lang);
        }
        // Both writes happen under one _saveLock hold, so no other save can come between the pack
        // file and its hash; failures in either are swallowed.
        lock (_saveLock)
        {
            SaveLanguageToStorage(lang);
            SavePackHash(lang, hash);
        }
        RaiseChanged();
    }

    /// <summary>
    /// Awaitable variant of SetLanguagePack for the sync.
    ///
    /// The pack is put into memory before the storage is awaited; the file
    /// with the texts is written first and the hash after it, so a hash is
    /// never stored without its texts.
    /// </summary>
    public async Task SetLanguagePackAsync(string language, Dictionary<string, string> texts, string hash)
    {
        CheckInitialized();

        var lang = ValidateLanguage(language);
        // The copy is taken before the first await, so the file is serialized from exactly what
        // was cached.
        var snapshot = new Dictionary<string, string>(texts);
        lock (_lock)
        {
            _cache[lang] = snapshot; // 1) pack in memory right away
            _loadedLanguages.Add(lang);
        }
        try // 2) texts first, then the hash
        {
            var storage = bbApp.Storage;
            if (storage.IsSupported)
            {
                var json = JsonSerializer.Serialize(snapshot, _jsonOptions);
                await storage.WriteAsync(new bbPath("loc", lang + ".json"), Encoding.UTF8.GetBytes(json));
                // A null hash is stored as an empty file, which GetPackHash reads the same as a
                // missing hash.
                await storage.WriteAsync(new bbPath("loc", lang + ".hash"), Encoding.UTF8.GetBytes(hash ?? ""));
            }
        }
        catch (Exception ex)
        {
            // A failed write is only logged; the in-memory pack stays and Changed is still raised.
            bbApp.Progress.WriteWarning($"Loc pack '{lang}' save failed: {ex.Message}", ConsoleColor.Yellow);
        }
        RaiseChanged();
    }

    /// <summary>
    /// Hash of the language pack as stored (empty = does not exist).
    /// </summary>
    public string GetPackHash(string language)
    {
        // Any storage failure yields "", the same as a missing hash file.
        try
        {
            var storage = bbApp.Storage;
            if (!storage.IsSupported) return "";
            var path = new bbPath("loc", language + ".hash");
            return storage.Exists(path) ? Encoding.UTF8.GetString(storage.Read(path)) : "";
        }
        catch { return ""; }
    }

    /// <summary>
    /// Async version of GetPackHash.
    /// </summary>
    public async Task<string> GetPackHashAsync(string language)
    {
        try
        {
            var storage = bbApp.Storage;
            if (!storage.IsSupported) return "";
            var path = new bbPath("loc", language + ".hash");
            if (!await storage.ExistsAsync(path)) return "";
            return Encoding.UTF8.GetString(await storage.ReadAsync(path));
        }
        catch { return ""; }
    }

    /// <summary>
    /// Swallows all failures, so a hash that cannot be written leaves the previous file as it was.
    /// </summary>
    private void SavePackHash(string language, string hash)
    {
        try
        {
            var storage = bbApp.Storage;
            if (!storage.IsSupported) return;
            lock (_saveLock)
            {
                storage.Write(new bbPath("loc", language + ".hash"), Encoding.UTF8.GetBytes(hash ?? ""));
            }
        }
        catch { }
    }

    #endregion

    #region Server Info (sourced language + targeted languages)

    /// <summary>
    /// Shape of loc/info.json: the source language and the target languages, serialized by property
    /// name with System.Text.Json.
    /// </summary>
    [System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
    private class ServerInfo
    {
        public bbLocLanguage Source { get; set; } = new bbLocLanguage();
        public List<bbLocLanguage> Languages { get; set; } = new List<bbLocLanguage>();
    }

    /// <summary>
    /// Null either before loading or when no readable info.json exists; _serverInfoLoaded tells the
    /// two apart so the file is read lazily only once.
    /// </summary>
    private ServerInfo _serverInfo;
    private bool _serverInfoLoaded;

    private bbPath ServerInfoPath => new bbPath("loc", "info.json");

    /// <summary>
    /// Languages that can be switched to: the source and target languages
    /// reported by the server. Without server info, the original language
    /// and the language packs stored locally.
    /// </summary>
    public List<bbLocLanguage> AvailableLanguages
    {
        get
        {
            CheckInitialized();

            lock (_lock)
            {
                if (!_serverInfoLoaded)
                {
                    // Marked loaded before the read, so a missing file is not read again on each
                    // access; later only SetServerInfoAsync or PreloadAsync replace the info.
                    _serverInfoLoaded = true;
                    _serverInfo = LoadServerInfo();
                }
                var list = new List<bbLocLanguage>();
                if (_serverInfo != null)
                {
                    // Source first, then targets in server order, skipping duplicate codes; a
                    // source with an empty code is left out.
                    if (_serverInfo.Source.Code != "") list.Add(_serverInfo.Source);
                    foreach (var lang in _serverInfo.Languages)
                        if (list.Find(l => l.Code == lang.Code) == null) list.Add(lang);
                }
                else
                {
                    // Without server info: the original language, then the codes of locally stored
                    // pack files, each using its code as its name.
                    if (_originalLanguage != "")
                        list.Add(new bbLocLanguage { Code = _originalLanguage, Name = _originalLanguage });
                    // language packs stored locally
                    foreach (var code in ScanPackLanguages())
                        if (list.Find(l => l.Code == code) == null) list.Add(new bbLocLanguage { Code = code, Name = code });
                }
                // A new list on every read, though the bbLocLanguage objects in it are the ones
                // held in the cached info.
                return list;
            }
        }
    }

    /// <summary>
    /// Stores the info from the server: the source language and the target
    /// languages. It is written to disk and kept until the next synchronization.
    /// Changed is raised only when the info differs from the current one.
    /// </summary>
    public async Task SetServerInfoAsync(bbLocLanguage source, List<bbLocLanguage> languages)
    {
        CheckInitialized();
        // Copies the list; a null languages argument throws before any state changes.
        var info = new ServerInfo { Source = source, Languages = new List<bbLocLanguage>(languages) };
        var json = JsonSerializer.Serialize(info, _jsonOptions);
        bool changed;
        lock (_lock)
        {
            // Change is found by comparing serialized JSON; with no info known, old is "" and the
            // first call always counts as a change.
            var old = _serverInfoLoaded && _serverInfo != null ? JsonSerializer.Serialize(_serverInfo, _jsonOptions) : "";
            changed = old != json;
            _serverInfo = info;
            _serverInfoLoaded = true;
        }
        if (changed)
        {
            try
            {
                var storage = bbApp.Storage;
                if (storage.IsSupported) await storage.WriteAsync(ServerInfoPath, Encoding.UTF8.GetBytes(json));
            }
            catch (Exception ex) { bbApp.Progress.WriteWarning($"Loc info save failed: {ex.Message}", ConsoleColor.Yellow); }
            // Raised even when the write failed, because memory already holds the new info.
            RaiseChanged();
        }
    }

    /// <summary>
    /// Loads the stored server info (info.json) so that the available
    /// languages are known without the server.
    /// </summary>
    public async Task PreloadAsync()
    {
        // Fills the same fields AvailableLanguages reads, so a later getter skips its synchronous
        // file read.
        try
        {
            var storage = bbApp.Storage;
            if (!storage.IsSupported) return;
            if (!await storage.ExistsAsync(ServerInfoPath))
            {
                bbApp.Progress.WriteDebug("Loc offline: no info.json (never synchronized)", null, "", ConsoleColor.DarkGray);
                return;
            }
            var data = await storage.ReadAsync(ServerInfoPath);
            var info = JsonSerializer.Deserialize<ServerInfo>(Encoding.UTF8.GetString(data));
            // A JSON null leaves the current state untouched.
            if (info == null) return;
            lock (_lock) { _serverInfo = info; _serverInfoLoaded = true; }
            bbApp.Progress.WriteMessage($"Loc offline: source '{info.Source.Code}', targets [{string.Join(", ", info.Languages.ConvertAll(l => l.Code))}]", ConsoleColor.White);
            // Raised on every successful load, even when the info matches what was already held.
            RaiseChanged();
        }
        catch (Exception ex) { bbApp.Progress.WriteWarning($"Loc offline load failed: {ex.Message}", ConsoleColor.Yellow); }
    }

    /// <summary>
    /// Synchronous counterpart used by AvailableLanguages; any failure yields null and leads to the
    /// local fallback list.
    /// </summary>
    private ServerInfo LoadServerInfo()
    {
        try
        {
            var storage = bbApp.Storage;
            if (!storage.IsSupported) return null;
            var path = new bbPath("loc", "info.json");
            if (!storage.Exists(path)) return null;
            var data = storage.Read(path);
            return JsonSerializer.Deserialize<ServerInfo>(Encoding.UTF8.GetString(data));
        }
        catch { return null; }
    }

    /// <summary>
    /// Derives codes from file names in loc: "de.json" gives "de", info.json is skipped and .hash
    /// files do not match.
    /// </summary>
    private List<string> ScanPackLanguages()
    {
        var codes = new List<string>();
        try
        {
            var storage = bbApp.Storage;
            if (!storage.IsSupported) return codes;
            var files = storage.ListFiles(new bbPath("loc"));

            foreach (var f in files)
            {
                var name = f.Name;
                // The suffix test is case-sensitive, so a name such as "de.JSON" is not listed.
                if (name.EndsWith(".json") && name != "info.json")
                    codes.Add(name.Substring(0, name.Length - ".json".Length));
            }
        }
        catch { }
        // Codes gathered before an exception are still returned.
        return codes;
    }

    #endregion
}
