// Stand-in for the Monosyne game engine: the platform the game runs on (threads, view, input, files).
using System;
using Monosyne.Input;
using Monosyne.Storage;
using Monosyne.Threading;

namespace Monosyne.Platform
{
    /// <summary>The part of the screen a display cutout (notch) takes, as insets from the edges.</summary>
    public class DisplayCutout
    {
        public int SafeInsetLeft { get; set; }

        public int SafeInsetTop { get; set; }

        public int SafeInsetRight { get; set; }

        public int SafeInsetBottom { get; set; }
    }


    public class DisplayMode
    {
        public DisplayMode(int width, int height)
        {
            Width = width;
            Height = height;
        }


        public int Width { get; }

        public int Height { get; }

        public Size Size => new Size(Width, Height);

        public DisplayCutout Cutout { get; set; } = new DisplayCutout();
    }


    /// <summary>The view the game is shown in; it tells when the display mode changes.</summary>
    public interface IGameView : IDisposable
    {
        event Action<DisplayMode> DisplayModeChange;

        DisplayMode CurrentDisplayMode { get; }

        bool KeepScreenOn { get; set; }

        bool Fullscreen { get; set; }

        Graphics.States.ScreenOrientation SupportedOrientation { get; set; }
    }


    public interface IFileSystem
    {
        IFileStorage AssetStorage { get; }

        IFileStorage LocalStorage { get; }
    }


    public interface IPlatformDeviceInfo
    {
        string Manufacturer { get; }

        string Model { get; }
    }


    public interface IPlatform
    {
        IThreadEnvironment MainThreadEnvironment { get; }

        IThreadEnvironment GameThreadEnvironment { get; }

        IGameView GameView { get; }

        IKeyboard Keyboard { get; }

        ISoftInput SoftInput { get; }

        IFileSystem FileSystem { get; }

        IPlatformDeviceInfo DeviceInfo { get; }

        Graphics.GraphicsDevice GraphicsDevice { get; }

        /// <summary>Where touches come from.</summary>
        object TouchPanel { get; }

        /// <summary>The platform's provider of a media service (an image decoder, ...), or null.</summary>
        object GetMediaProvider(Type providerType);
    }
}
