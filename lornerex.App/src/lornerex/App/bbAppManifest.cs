/*
 * Groups the app, assembly, UI and server settings; only App must be set, and the others start as
 * new instances.
 */
namespace lornerex.App;


public class bbAppManifest
{
    // === App ===
    public required bbAppManifest_App App { get; init; }

    // === Assemblies ===
    public bbAppManifest_Assemblies Assemblies { get; } = new();

    // === UI ===
    public bbAppManifest_UI UI { get; init; } = new();

    // === Server ===
    public bbAppManifest_Server Server { get; init; } = new();
}
