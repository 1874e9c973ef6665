using lornerex.App.UI;
using lornerex.App.UI.Desktop;

namespace lornerex.App;

/// <summary>
/// Starts a desktop application: its first window type T carries the manifest.
/// </summary>
public static class bbApp_Desktop
{
    /// <summary>
    /// Sets the desktop storage and media, initialises bbApp with T's manifest and the command line,
    /// then opens the window sized and titled from the manifest with T in its UI root, and runs it
    /// until it is closed.
    /// </summary>
    public static void Start<T>(string[] args) where T : uiObject, IbbAppManifestProvider
    {
        bbAppManifest manifest = T.Manifest;

        // Initialize already reads the storage (language, time zone), so the platform services come
        // first.
        bbApp.Storage = new bbStorage_Desktop();
        bbApp.Media = new bbMedia_Desktop();

        // Before the window: its constructor installs a synchronization context that runs only while
        // frames render, and Initialize blocks on async work.
        bbApp.Initialize(manifest, args);

        using var window = new uiDesktopWindow
        {
            Title = manifest.App.Name,
            Width = manifest.UI.ClientWidth,
            Height = manifest.UI.ClientHeight,
            IconResourcePattern = manifest.UI.Icon,
            State = manifest.UI.WindowState
        };

        uiEngine.Root.Add<T>();
        window.Run();
    }
}
