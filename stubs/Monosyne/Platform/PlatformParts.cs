// Stand-in for the Monosyne game engine: plain platform parts (a game view of a fixed display mode, a keyboard and soft input that raise nothing by themselves, a local file system).
using System;
using System.IO;
using Monosyne.Events;
using Monosyne.Input;
using Monosyne.Storage;
using Monosyne.Threading;

namespace Monosyne.Platform
{
    public class PlatformGameView : IGameView
    {
        private DisplayMode _currentDisplayMode;


        public PlatformGameView(DisplayMode displayMode)
        {
            _currentDisplayMode = displayMode;
        }


        public event Action<DisplayMode> DisplayModeChange;


        public bool KeepScreenOn { get; set; }

        public bool Fullscreen { get; set; }

        public Graphics.States.ScreenOrientation SupportedOrientation { get; set; }


        public DisplayMode CurrentDisplayMode
        {
            get => _currentDisplayMode;
            set
            {
                _currentDisplayMode = value;
                DisplayModeChange?.Invoke(value);
            }
        }


        public void Dispose()
        {
        }
    }


    public class PlatformKeyboard : IKeyboard
    {
        public event Action<KeyEvent> KeyUp;

        public event Action<KeyEvent> KeyDown;


        /// <summary>Passes a key event from the host to the subscribers.</summary>
        public void Raise(KeyEvent keyEvent)
        {
            if (keyEvent.State == KeyState.Up)
            {
                KeyUp?.Invoke(keyEvent);
            }
            else
            {
                KeyDown?.Invoke(keyEvent);
            }
        }
    }


    /// <summary>A soft keyboard that is never shown.</summary>
    public class HiddenSoftInput : ISoftInput
    {
        public event Action<int> KeyboardHeightChanged;

        public event Action InputClosed;

        public bool IsOpened => false;

        public object Receiver => null;

        public void Hide() => InputClosed?.Invoke();
    }


    public class LocalFileSystem : IFileSystem
    {
        public LocalFileSystem(string assetDirectory, string localDirectory)
        {
            AssetStorage = new DirectoryFileStorage(assetDirectory);
            LocalStorage = new DirectoryFileStorage(localDirectory);
        }


        public IFileStorage AssetStorage { get; }

        public IFileStorage LocalStorage { get; }
    }


    public class PlatformDeviceInfo : IPlatformDeviceInfo
    {
        public PlatformDeviceInfo(string manufacturer, string model)
        {
            Manufacturer = manufacturer;
            Model = model;
        }


        public string Manufacturer { get; }

        public string Model { get; }
    }


    /// <summary>A platform whose threads are the one that makes it, over local directories.</summary>
    public class DefaultPlatform : IPlatform
    {
        public DefaultPlatform(DisplayMode displayMode, string assetDirectory, string localDirectory)
        {
            MainThreadEnvironment = new CurrentThreadEnvironment();
            GameThreadEnvironment = MainThreadEnvironment;
            GameView = new PlatformGameView(displayMode);
            FileSystem = new LocalFileSystem(assetDirectory, localDirectory);
        }


        public IThreadEnvironment MainThreadEnvironment { get; }

        public IThreadEnvironment GameThreadEnvironment { get; }

        public IGameView GameView { get; }

        public IKeyboard Keyboard { get; } = new PlatformKeyboard();

        public ISoftInput SoftInput { get; } = new HiddenSoftInput();

        public IFileSystem FileSystem { get; }

        public IPlatformDeviceInfo DeviceInfo { get; } = new PlatformDeviceInfo("generic", "generic");

        public Graphics.GraphicsDevice GraphicsDevice { get; } = new Graphics.GraphicsDevice();

        public object TouchPanel { get; } = new object();

        public object GetMediaProvider(Type providerType) => null;
    }
}
