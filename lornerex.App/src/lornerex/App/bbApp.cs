namespace lornerex.App;

using System;
using System.Reflection;
using System.Threading.Tasks;

/// <summary>
/// Globální třída pro přístup k službám aplikace.
/// </summary>
public static class bbApp
{
    // Internal state
    private static bool _initialized = false;

    /// <summary>
    /// Null until InitializeCore runs, and guarded by CheckInitialized in AppInfo.
    /// </summary>
    private static bbAppInfo _appInfo = null!;

    /// <summary>
    /// Kořen (schéma a autorita) URI předané při spuštění.
    /// </summary>
    private static Uri? _baseUri;

    private static readonly bbAppParams_ths _appParams = new();
    private static lornerex.App.Storage.bbStorage _storage = new();
    private static bbCrypto _crypto = new();
    private static readonly lornerex.App.Localization.bbLocalization _loc = new();
    private static bbEnvironment _environment = new();
    private static bbMedia _media = new();
    private static readonly bbAssemblies _assemblies = new();
    /// <summary>
    /// Progress, AppParams, Assemblies, Version and Server do not call CheckInitialized, so they
    /// work before initialization.
    /// </summary>
    private static readonly bbAppProgress_ths _progress = new("App", null);
    private static readonly bbUI _ui = new();
    private static readonly bbVersion _version = new();
    private static readonly lornerex.App.Server.bbAppServer _server = new();
    private static bbAppManifest? _manifest;

    /// <summary>
    /// Indikuje zda je aplikace inicializovaná (bbApp.Initialize).
    /// </summary>
    public static bool IsInitialized => _initialized;

    private static void CheckInitialized()
    {
        if (!_initialized)
            throw new InvalidOperationException("bbApp is not initialized. Call bbApp.Initialize(...) first.");
    }

    /// <summary>
    /// Inicializuje aplikaci s manifestem. Musí se volat před přístupem k ostatním bbApp vlastnostem.
    /// </summary>
    public static async Task InitializeAsync(bbAppManifest manifest, string[]? args = null, string? uri = null)
    {
        // The core setup is synchronous, then localization is loaded. The server starts only when
        // the manifest has an API key.
        InitializeCore(manifest, args, uri);
        await _loc.PreloadAsync();
        await _loc.RestoreLanguageAsync();
        await _loc.RestoreTimeZoneAsync();

        // Server je inicializován podle manifestu
        if (!string.IsNullOrEmpty(manifest.Server.ApiKey))
            _server.Initialize(manifest.Server.ApiKey, manifest.Server.Localization, manifest.Server.Updating);
    }

    /// <summary>
    /// Synchronní obálka nad <see cref="InitializeAsync"/> pro server a desktop.
    /// Na Blazor WASM se nesmí volat, tam je třeba pouze await <see cref="InitializeAsync"/>.
    /// </summary>
    public static void Initialize(bbAppManifest manifest, string[]? args = null, string? uri = null)
    {
        if (OperatingSystem.IsBrowser())
            throw new PlatformNotSupportedException("bbApp.Initialize is synchronous and cannot run on Blazor WASM - await bbApp.InitializeAsync instead.");

        // Blocking on the task is allowed only off-browser, because WASM has a single thread and
        // would deadlock.
        InitializeAsync(manifest, args, uri).GetAwaiter().GetResult();
    }

    private static void InitializeCore(bbAppManifest manifest, string[]? args, string? uri)
    {
        // Initialization can run only once. A second call throws even if the first one failed
        // later in the async part.
        if (_initialized) throw new InvalidOperationException("bbApp is already initialized.");

        _appInfo = new bbAppInfo(manifest.App.ID, manifest.App.Name, manifest.App.Folder, manifest.App.Language, manifest.App.Type);
        _manifest = manifest;
        // This must be set before registering assemblies and localization, because those may read
        // guarded bbApp properties. Being set this early also means that a throw below still
        // leaves the app marked as initialized.
        _initialized = true; // Nastavit před registrací assemblies a lokalizací

        // Registrace assembly z manifestu
        foreach (Assembly asm in manifest.Assemblies)
            Assemblies.RegisterAssembly(asm);

        // Příprava parameterů pro příkazovou řádku a query string
        if (args != null)
            _appParams.LoadFromArgs(args);

        if (uri != null)
            _appParams.LoadFromUri(uri);

        // Parametr --appversioninfo: ukončí proces s verzí jako exit kódem
        _version.Initialize();
        // Exits immediately with the version encoded as the exit code, before localization, on any
        // platform except the browser.
        if (_appParams.Has("appversioninfo")
         && !OperatingSystem.IsBrowser())
            System.Environment.Exit(bbVersion.ToExitCode(_version.Current.Version));

        // Inicializace lokalizace
        _loc.Initialize();

        // Uložení BaseUri z předané URI.
        if (uri != null)
        {
            try { _baseUri = new Uri(new Uri(uri).GetLeftPart(UriPartial.Authority)); } catch { }
        }
    }

    /// <summary>Informace o aplikaci.</summary>
    public static bbAppInfo AppInfo { get { CheckInitialized(); return _appInfo; } }

    /// <summary>
    /// Vrátí kořen URI předané při spuštění, nebo null, pokud žádná předána nebyla.
    /// </summary>
    public static Uri? BaseUri => _baseUri;

    /// <summary>Parametry pro spouštění (předané CLI/URI).</summary>
    public static bbAppParams_ths AppParams => _appParams;

    /// <summary>Úložiště dat (lokální/distribuovaný).</summary>
    public static lornerex.App.Storage.bbStorage Storage { get { CheckInitialized(); return _storage; } set => _storage = value; }

    /// <summary>Kryptografie.</summary>
    public static bbCrypto Crypto { get { CheckInitialized(); return _crypto; } set => _crypto = value; }

    /// <summary>Lokalizace text.</summary>
    public static lornerex.App.Localization.bbLocalization Loc { get { CheckInitialized(); return _loc; } }

    /// <summary>Manifest aplikace.</summary>
    public static bbAppManifest Manifest { get { CheckInitialized(); return _manifest!; } }

    /// <summary>Prostředí běhu.</summary>
    public static bbEnvironment Environment { get { CheckInitialized(); return _environment; } set => _environment = value; }

    /// <summary>Služba pro práci s médii a zařízením.</summary>
    public static bbMedia Media { get { CheckInitialized(); return _media; } set => _media = value; }

    /// <summary>Registr assemblies pro reflection.</summary>
    public static bbAssemblies Assemblies => _assemblies;

    /// <summary>Log a diagnostika.</summary>
    public static bbAppProgress_ths Progress => _progress;

    /// <summary>The application's log: its root progress object.</summary>
    public static bbAppProgress_ths Log => _progress;

    /// <summary>Desktop UI a přizpůsobení.</summary>
    public static bbUI UI { get { CheckInitialized(); return _ui; } }

    /// <summary>Versioning.</summary>
    public static bbVersion Version => _version;

    /// <summary>Subsystém serveru.</summary>
    public static lornerex.App.Server.bbAppServer Server => _server;

}
