// Stand-in for the Monosyne game engine: the Android activity that hosts the game (the engine's part of its lifecycle).
using System;
using System.IO;

namespace Monosyne.Platform.Android
{
    public class GraphicsDeviceCapabilities
    {
    }


    public class AndroidPlatformOptions
    {
        public int OpenGlEsVersion { get; set; } = 2;

        public GraphicsDeviceCapabilities UseCapabilities { get; set; }

        public int SoundSources { get; set; }

        public int CachedSoundSources { get; set; }

        public int DisplayWidth { get; set; } = 1280;

        public int DisplayHeight { get; set; } = 720;
    }


    /// <summary>
    /// The activity the game runs in. When it starts the first time it asks for the platform
    /// options, makes the platform, asks the subclass for the game (<see cref="CreateGame"/>) and
    /// initializes it; it resumes and pauses the game with itself and terminates it when destroyed.
    /// The Android base class and the lifecycle methods that take Android types (OnCreate(Bundle),
    /// OnNewIntent, OnActivityResult, ...) come from the Android host, which this stand-in does not
    /// reference.
    /// </summary>
    public abstract class AndroidActivity
    {
        private Game _game;


        public IPlatform Platform { get; private set; }

        public abstract Game CreateGame(IPlatform platform);

        public virtual AndroidPlatformOptions CreatePlatformOptions() => new AndroidPlatformOptions();


        /// <summary>Passes one frame of the given length to the game.</summary>
        public void Tick(TimeSpan elapsed) => _game?.Tick(elapsed);


        protected virtual void OnStart()
        {
            if (_game != null)
            {
                return;
            }

            AndroidPlatformOptions options = CreatePlatformOptions();
            string baseDirectory = AppContext.BaseDirectory;
            Platform = new DefaultPlatform(new DisplayMode(options.DisplayWidth, options.DisplayHeight), Path.Combine(baseDirectory, "assets"), Path.Combine(baseDirectory, "files"));
            _game = CreateGame(Platform);
            _game.Initialize();
        }


        protected virtual void OnResume() => _game?.Resume();

        protected virtual void OnPause() => _game?.Pause();


        protected virtual void OnStop()
        {
        }


        protected virtual void OnDestroy()
        {
            _game?.Terminate();
            _game?.Dispose();
            _game = null;
        }
    }
}
