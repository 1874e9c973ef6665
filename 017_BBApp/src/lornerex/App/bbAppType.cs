using lornerex.App.IO;
using lornerex.App.Storage;

namespace lornerex.App
{
    public enum RES_SOURCE
    {
        Embedded,
        File,
        Web
    }

    public enum bbAppType
    {
        Desktop,
        Server
    }

    public interface IbbAppManifestProvider
    {
        /// <summary>
        /// Static abstract member, so implementers provide the manifest per type, not per instance.
        /// </summary>
        static abstract bbAppManifest Manifest { get; }
    }

    public enum bbAppWindowState
    {
        Windowed,
        Maximized,
        Fullscreen
    }

    public enum bbPlatform
    {
        Unknown,
        Windows,
        macOS,
        Linux,
        iOS,
        Android,
        Browser
    }

    public enum bbResourceState
    {
        Loading,
        Loaded,
        Error
    }

    public enum bbRuntime
    {
        Native,
        Browser,
        PWA
    }
}
