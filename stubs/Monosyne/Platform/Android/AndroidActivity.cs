// Stand-in for the Monosyne game engine: the Android activity that hosts the game (the engine's part of its lifecycle).
using System;
using System.IO;
using Bundle = global::Android.OS.Bundle;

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
    /// The activity the game runs in. When it is created it asks for the platform options, makes
    /// the platform, asks the subclass for the game (<see cref="CreateGame"/>) and initializes it;
    /// it resumes and pauses the game with itself and terminates it when destroyed.
    /// </summary>
    public abstract class AndroidActivity : global::Android.App.Activity
    {
        private Game _game;


        public IPlatform Platform { get; private set; }

        public abstract Game CreateGame(IPlatform platform);

        public virtual AndroidPlatformOptions CreatePlatformOptions() => new AndroidPlatformOptions();


        /// <summary>Passes one frame of the given length to the game.</summary>
        public void Tick(TimeSpan elapsed) => _game?.Tick(elapsed);


        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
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


        protected override void OnResume()
        {
            base.OnResume();
            _game?.Resume();
        }

        protected override void OnPause()
        {
            base.OnPause();
            _game?.Pause();
        }


        protected override void OnDestroy()
        {
            base.OnDestroy();
            _game?.Terminate();
            _game?.Dispose();
            _game = null;
        }
    }
}
