namespace ShellCore;

/// <summary>The session's regulation catalog (AppState.Session) under its obfuscated name; the screens hand it to the regulation lookups.</summary>
internal class SessionRegulationCatalog : lornerex.NorvaBex.API.Reporter.RegulationCatalog
{
}
