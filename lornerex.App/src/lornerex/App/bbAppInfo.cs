namespace lornerex.App;

using System;
using System.IO;
using System.Runtime.InteropServices;

/// <summary>
/// Informace o aplikaci a provozním režimu.
/// </summary>
public class bbAppInfo
{
    /// <summary>
    /// Jedinečný identifikátor aplikace.
    /// </summary>
    public string ID { get; }

    /// <summary>
    /// Název aplikace (zobrazovaný v UI).
    /// </summary>
    public string Name { get; }

    /// <summary>
    /// Typ aplikace (Desktop, Mobile, Server, Cluster...).
    /// </summary>
    public bbAppType AppType { get; }

    /// <summary>
    /// Název složky pro data (ve %LOCALAPPDATA% nebo serverové cestě).
    /// </summary>
    public string FolderName { get; }

    /// <summary>
    /// Výchozí jazyk aplikace.
    /// </summary>
    public string OriginalLanguage { get; }

    /// <summary>
    /// Cesta k datové složce pro aktuální uživatele (nebo serveru).
    /// </summary>
    public string DataPath { get; }

    /// <summary>
    /// Statistiky běhu aplikace (zpracované snímky, požadavky atd.).
    /// </summary>
    public bbAppRuntime Runtime { get; } = new();

    /// <param name="id">Identifikátor aplikace.</param>
    /// <param name="name">Název aplikace.</param>
    /// <param name="folderName">Název složky pro data aplikace.</param>
    /// <param name="originalLanguage">Výchozí jazyk aplikace.</param>
    /// <param name="appType">Typ aplikace.</param>
    public bbAppInfo(string id, string name, string folderName, string originalLanguage, bbAppType appType = bbAppType.Desktop)
    {
        ID = id;
        Name = name;
        FolderName = folderName;
        OriginalLanguage = originalLanguage;
        AppType = appType;

        // Nastavení datové cesty podle platformy
        string dataPath;
        // Servers use a fixed system path: C:\!name! on Windows, /var/lib/name elsewhere. The
        // folder is not created here.
        if (appType == bbAppType.Server)
        {
            if (RuntimeInformation.IsOSPlatform(OSPlatform.Windows))
                dataPath = @"C:\!" + folderName + "!";
            else
                dataPath = @"/var/lib/" + folderName;
        }
        else
        {
            // Desktop/Mobile: %LOCALAPPDATA%\\{folderName}
            dataPath = Path.Combine(
                Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData, Environment.SpecialFolderOption.Create),
                folderName);
        }

        DataPath = dataPath;
    }
}

/// <summary>
/// Runtime statistiky aplikace (čas spuštění v UTC a čítače).
/// </summary>
/// <remarks>
/// Atributy <see cref="Frames"/>, <see cref="Paints"/>, <see cref="Requests"/>, <see cref="Cache"/>,
/// <see cref="Errors"/> jsou profilovací čítače inkrementované z kódu aplikace.
/// </remarks>
public class bbAppRuntime
{
    /// <summary>
    /// Public fields, not properties, so callers can update them with Interlocked.Increment through
    /// ref.
    /// </summary>
    public long Frames;
    public long Paints;
    public long Requests;
    public long Cache;
    public long Errors;

    /// <summary>Čas spuštění aplikace — UTC ticks. Uptime odvodíš z něj.</summary>
    public long Started { get; private set; }

    public bbAppRuntime()
    {
        // Ticks are stored instead of a DateTime so the value can be copied or persisted as a
        // plain number.
        Started = DateTime.UtcNow.Ticks;
    }

    /// <summary>Doba běhu — vypočítává se z <see cref="Started"/>.</summary>
    public TimeSpan Uptime => DateTime.UtcNow - new DateTime(Started, DateTimeKind.Utc);
}
