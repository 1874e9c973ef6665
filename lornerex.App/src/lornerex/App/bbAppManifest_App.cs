namespace lornerex.App;

using System;

/// <summary>
/// Základní informace o aplikaci.
/// </summary>
public class bbAppManifest_App
{
    /// <summary>Jedinečný ID aplikace (např. "bb.Werbung").</summary>
    public required string ID { get; init; }

    /// <summary>Zobrazovaný název aplikace (titulek okna).</summary>
    public required string Name { get; init; }

    /// <summary>Složka dat aplikace v %LOCALAPPDATA% (např. "bb.App").</summary>
    public required string Folder { get; init; }

    /// <summary>Typ aplikace (Desktop, Mobile, Server, ...).</summary>
    public required bbAppType Type { get; init; }

    /// <summary>Výchozí jazyk aplikace.</summary>
    public required string Language { get; init; }
}
