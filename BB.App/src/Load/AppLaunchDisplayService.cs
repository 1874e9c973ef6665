using System;
using System.Threading.Tasks;
using BB.App.Map.Events;
using BB.Assets;
using BB.Environment;

namespace BB.App.Load
{
    /// <summary>
    /// Keeps the device awake from startup until the map first opens, so the initial download is
    /// not interrupted by standby.
    /// </summary>
    internal class AppLaunchDisplayService : IPlatformServiceInitializer, IDisposable
    {
        private readonly ScreenManager _screenManager;

        private readonly MapEventAggregator _mapEventAggregator;

        public AppLaunchDisplayService(ScreenManager screenManager,
            MapEventAggregator mapEventAggregator)
        {
            _screenManager = screenManager;
            _mapEventAggregator = mapEventAggregator;
        }

        public Task InitializeAsync()
        {
            // Reset first so a repeated call never stacks a second MapOpened subscription.
            Reset();

            // Keep the screen on during the initial asset download,
            // so the device does not go to standby and the app does not pause.
            _screenManager.SetKeepScreenOn(true);

            // Turn off the sleep prevention once the map is opened.
            _mapEventAggregator.MapOpened.Subscribe(OnMapOpened);

            return Task.CompletedTask;
        }

        public void Dispose()
        {
            Reset();
        }

        private void OnMapOpened() => 
            Reset();

        /// <summary>
        /// Shared by map opening and disposal: unsubscribing makes this a one-shot, and both calls
        /// are harmless if repeated.
        /// </summary>
        private void Reset()
        {
            _mapEventAggregator.MapOpened.Unsubscribe(OnMapOpened);
            _screenManager.SetKeepScreenOn(false);
        }
    }
}
