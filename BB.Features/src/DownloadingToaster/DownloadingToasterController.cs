/*
 * Shows an on-screen toaster while remote resource bundles download, with the total size of the
 * current batch. While started, it listens to the download queue: a starting bundle is looked up
 * in the repository and tracked, and the first size change of each of its resources refreshes the
 * text. Completion, cancellation and failure all drop the bundle from the active set. When that
 * set empties, a buffer timer starts, and the toaster hides only if nothing new began before the
 * timer fired, so back-to-back downloads share one toaster. OnInitialize must run before OnStart,
 * because OnStart subscribes to the timer and adds the view created there.
 */
using System.Collections.Generic;
using System.Linq;
using BB.Assets;
using BB.Controllers;
using BB.Features.DownloadingToaster.Views;
using BB.Features.Resources.Remote;
using BB.Features.Resources.Remote.Models;
using RemoteResources;
using XLog;
using Monosyne;
using BB.MonosyneExt;

namespace BB.Features.DownloadingToaster
{
    public class DownloadingToasterController : ControllerBase
    {
        private static readonly Logger Log = LogManager.Default.GetLogger("DownloadingToasterController");

        private readonly DownloadingToasterSettings _settings;
        private readonly IFramePulse _framePulse;
        private readonly IUiFactory _uiFactory;
        private readonly RemoteResourceBundleRepository<string, RemoteResourcePackage> _bundleRepository;

        /// <summary>
        /// Bundles still downloading, keyed by bundle id; whether it is empty decides between
        /// showing the toaster and scheduling a hide.
        /// </summary>
        private Dictionary<string, RemoteResourceBundle<string, RemoteResourcePackage>> _downloadingPackages;
        /// <summary>
        /// Every bundle started since the toaster was last hidden, including finished ones, so the
        /// shown size covers the whole batch; it is cleared only when the toaster hides.
        /// </summary>
        private List<RemoteResourceBundle<string, RemoteResourcePackage>> _resentDownloads;
        private IDownloadingToasterView _downloadingView;
        private GameTimer _hideTimer;
        /// <summary>
        /// Makes sure Show is called once per visible period; reset on hide.
        /// </summary>
        private bool _viewShown;

        //DI
        private readonly IRemoteResourceDownloadQueue _remoteResourceDownloadQueue;


        public DownloadingToasterController(DownloadingToasterSettings downloadingToasterSettings,
            IFramePulse framePulse,
            IUiFactory uiFactory,
            RemoteResourceBundleRepository<string, RemoteResourcePackage> bundleRepository,
            IRemoteResourceDownloadQueue remoteResourceDownloadQueue)
        {
            _settings = downloadingToasterSettings;
            _framePulse = framePulse;
            _uiFactory = uiFactory;
            _bundleRepository = bundleRepository;
            _remoteResourceDownloadQueue = remoteResourceDownloadQueue;
        }


        protected override void OnInitialize()
        {
            _downloadingPackages = new Dictionary<string, RemoteResourceBundle<string, RemoteResourcePackage>>();
            _resentDownloads = new List<RemoteResourceBundle<string, RemoteResourcePackage>>();
            _downloadingView = _uiFactory.Create<IDownloadingToasterView>(true);
            // Stopped right after creation so that it only runs once the last download leaves the
            // active set.
            _hideTimer = new GameTimer(_settings.BufferTimeMs, _framePulse);
            _hideTimer.Stop();
        }


        protected override void OnStart()
        {
            _remoteResourceDownloadQueue.DownloadStarting += OnDownloadStarting;
            _remoteResourceDownloadQueue.Downloaded += OnDownloaded;
            _remoteResourceDownloadQueue.DownloadCanceled += OnDownloadCanceled;
            _remoteResourceDownloadQueue.DownloadFailed += OnDownloadFailed;
            _hideTimer.Elapsed += OnHideTimerElapsed;
            // The view is attached only while started and is detached in OnStop, together with the
            // handler removal.
            Canvas.AddChild(_downloadingView);
        }


        protected override void OnStop()
        {
            _remoteResourceDownloadQueue.DownloadStarting -= OnDownloadStarting;
            _remoteResourceDownloadQueue.Downloaded -= OnDownloaded;
            _remoteResourceDownloadQueue.DownloadCanceled -= OnDownloadCanceled;
            _remoteResourceDownloadQueue.DownloadFailed -= OnDownloadFailed;
            _hideTimer.Elapsed -= OnHideTimerElapsed;
            Canvas.RemoveChild(_downloadingView);
        }


        protected override void OnDispose()
        {
            _downloadingPackages.Clear();
            _downloadingView.Dispose();
            _hideTimer.Stop();
        }


        private void OnDownloadStarting(string bundleId)
        {
            var package = _bundleRepository.Get<RemoteResourceBundle<string, RemoteResourcePackage>>(bundleId);

            // Ids missing from the repository and bundles already tracked are ignored, so a
            // repeated start event adds neither the bundle nor its size handlers twice.
            if (package is null || _downloadingPackages.ContainsKey(bundleId)) 
                return;

            // A new download cancels any pending hide, keeping the toaster up across the gap
            // between downloads.
            _hideTimer.Stop();
            _downloadingPackages.Add(bundleId, package);
            _resentDownloads.Add(package);
            package.Resources.ForEach(r => r.SizeChanged += ResourceOnSizeSet);
        }


        /// <summary>
        /// Each resource triggers one refresh when its size first changes and then unsubscribes, so
        /// the toaster first appears on a size report, not at download start.
        /// </summary>
        private void ResourceOnSizeSet(RemoteResource<string> downloadable)
        {
            downloadable.SizeChanged -= ResourceOnSizeSet;
            UpdateToasterView();
        }


        private void OnDownloaded(string bundleId)
        {
            RemoveDownloadingBundle(bundleId);
        }


        private void OnDownloadCanceled(string bundleId)
        {
            RemoveDownloadingBundle(bundleId);
        }


        private void OnDownloadFailed(string bundleId, RemoteResourceException exception)
        {
            RemoveDownloadingBundle(bundleId);
        }


        /// <summary>
        /// Ids that are not tracked, such as bundles ignored at start, are skipped, so they neither
        /// refresh the text nor schedule a hide.
        /// </summary>
        private void RemoveDownloadingBundle(string bundleId)
        {
            if (_downloadingPackages.ContainsKey(bundleId))
            {
                _downloadingPackages.Remove(bundleId);
                UpdateToasterView();
            }
        }


        /// <summary>
        /// With bundles active, the text is the configured message followed by the shortened byte
        /// string of all recent bundles' sizes; for example, resources of 1000 and 2500 bytes sum
        /// to 3500 before formatting. With none active, hiding is only scheduled.
        /// </summary>
        private void UpdateToasterView()
        {
            if (_downloadingPackages.Count > 0)
            {
                var currentDownloadSize = _resentDownloads.Sum(bundle => GetPackageSize(bundle));
                _downloadingView.SetText($"{_settings.Message} {currentDownloadSize.ToShortenedBytesString()}");
                if (!_viewShown)
                {
                    Log.Info("Show toaster");
                    _downloadingView.Show();
                    _viewShown = true;
                }
            }
            else
            {
                Log.Info("schedule hide toaster");
                _hideTimer.Start();
            }
        }


        /// <summary>
        /// Rechecks the set because a download may have started between scheduling and firing; only
        /// if it is still empty is the batch reset and the toaster hidden.
        /// </summary>
        private void OnHideTimerElapsed()
        {
            if (_downloadingPackages.Count == 0)
            {
                Log.Info("hide toaster");
                _hideTimer.Stop();
                _resentDownloads.Clear();
                _downloadingView.Hide();
                _viewShown = false;
            }
        }


        /// <summary>
        /// Sum of the Size of every resource in the bundle, as an int.
        /// </summary>
        private static int GetPackageSize(RemoteResourceBundle<string, RemoteResourcePackage> bundle)
        {
            return bundle.Resources.Sum(p => p.Size);
        }
    }
}
