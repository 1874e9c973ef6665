/*
 * Enums name the app's type, resource sources, window state, platform, runtime and resource-load
 * state, and an interface lets a type supply its manifest statically.
 */
using lornerex.App.IO;
using lornerex.App.Storage;

namespace lornerex.App
{
    public enum RES_SOURCE
    {
        Embedded,
        File,
        Web,

        // Names used by the application parts.
        ASSETS,
        Content,
        REF,
        Resource = Embedded,
        EmbeddedResource = Embedded,
        WebAddress = Web,
        FILE_PHYSICAL = File
    }

    public enum bbAppType
    {
        Desktop,
        Server,
        PortableApp,
        J_Welmerio_140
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
        /// <summary>
        /// Unknown is 0, so an unset bbPlatform field reads as Unknown.
        /// </summary>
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
        Error,
        Pending
    }

    public enum bbRuntime
    {
        Native,
        Browser,
        PWA
    }
}
