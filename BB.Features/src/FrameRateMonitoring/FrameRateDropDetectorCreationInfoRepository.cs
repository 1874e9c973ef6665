/*
 * Subscribes to asset and controller creation events in the constructor and unsubscribes in
 * Dispose. Each event appends a name to its own bounded queue. The two collections hand out
 * ToArray copies, so later additions do not change an array a caller already holds.
 */
using System;
using System.Collections.Generic;
using BB.Assets;

namespace BB.Features.FrameRateMonitoring
{
    /// <summary>
    /// Keeps the names of the most recently created controllers and assets (asset paths shortened),
    /// as many of each as the settings allow, oldest first.
    /// </summary>
    public class FrameRateDropDetectorCreationInfoRepository : IFrameRateDropDetectorCreationInfoRepository, IDisposable
    {
        private readonly IFrameRateDropDetectorEventNotifier _eventNotifier;
        private readonly IFrameRateMonitoringSettings _settings;
        private readonly Queue<string> _assets = new Queue<string>();
        private readonly Queue<string> _controllers = new Queue<string>();

        public FrameRateDropDetectorCreationInfoRepository(IFrameRateDropDetectorEventNotifier eventNotifier, IFrameRateMonitoringSettings settings)
        {
            _eventNotifier = eventNotifier;
            _settings = settings;
            _eventNotifier.AssetCreation += OnAssetCreation;
            _eventNotifier.ControllerCreation += OnControllerCreation;
        }

        public IEnumerable<string> CreatedAssetsCollection => _assets.ToArray();

        public IEnumerable<string> CreatedControllersCollection => _controllers.ToArray();

        public void Dispose()
        {
            _eventNotifier.AssetCreation -= OnAssetCreation;
            _eventNotifier.ControllerCreation -= OnControllerCreation;
        }

        /// <summary>
        /// Assets are stored under the path shortened by FrameRateUtils.MinifyPath, and the view
        /// argument is not stored.
        /// </summary>
        private void OnAssetCreation(string assetPath, IContentView view) =>
            Add(_assets, FrameRateUtils.MinifyPath(assetPath), _settings.CreatedAssetsInfoCount);

        private void OnControllerCreation(string controllerName) =>
            Add(_controllers, controllerName, _settings.CreatedControllersInfoCount);

        /// <summary>
        /// Enqueue first, then trim to the limit read from settings at this call. With a count of 3
        /// and a, b, c already held, adding d drops a and leaves b, c, d. A count of 0 or less
        /// empties the queue right after each add.
        /// </summary>
        private static void Add(Queue<string> queue, string name, int count)
        {
            // Locking on the queue itself keeps additions to the same queue from different threads
            // from interleaving.
            lock (queue)
            {
                queue.Enqueue(name);
                while (queue.Count > count)
                    queue.Dequeue();
            }
        }
    }
}
