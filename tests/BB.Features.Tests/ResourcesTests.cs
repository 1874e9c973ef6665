/*
 * Checks remote-resource behaviour one case at a time. Package files on disk are validated and
 * verified. A Wi-Fi status picks the download mode when the manager is built. A try-once preload
 * stops after one failure. A lazy load cancelled by its queue leaves the loader free for the next.
 * Each case builds its collaborators directly, either as TournamentsTests.Answers objects that
 * answer by member name or as small nested classes whose answers are fixed in code.
 */
using System;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using BB.Features.Resources;
using BB.Features.Resources.Loader;
using BB.Features.Resources.Remote.Commands;
using BB.Features.Resources.Remote.LazyLoading;
using BB.Features.Resources.Remote;
using BB.Features.Resources.Remote.Models;
using BB.Utils;
using Core.Storage;
using Monosyne;
using Monosyne.Threading;
using Xunit;

namespace BB.Features.Tests
{
    public class ResourcesTests
    {
        [Fact]
        public async Task A_downloaded_package_that_checks_out_is_kept_and_an_empty_one_is_refused()
        {
            // A fresh folder under the temp path for each run; the "N" format gives 32 hex digits
            // without hyphens, so concurrent runs never share files.
            var root = Path.Combine(Path.GetTempPath(), "g18-package-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(Path.Combine(root, "good"));
            Directory.CreateDirectory(Path.Combine(root, "empty"));
            // The good package has seven bytes of content and the empty one has zero bytes, which
            // is the only difference between the two cases.
            File.WriteAllText(Path.Combine(root, "good", "package.bip"), "package");
            File.WriteAllText(Path.Combine(root, "empty", "package.bip"), "");
            try
            {
                var directory = new XStorage().OpenDirectory(root);
                var validator = new PackageValidator(new ThreadGuard(new CurrentThreadEnvironment()));
                var verifier = new RemoteResourceVerifier(directory);
                // The local function builds a package whose BundleId and second delegate both
                // yield the folder name, so the verifier resolves "good" or "empty" under root;
                // the first delegate answers null for any id, version and name.
                RemoteResourcePackage Package(string path) => new RemoteResourcePackage((id, version, name) => null, id => path) { BundleId = path };

                // The splash loader validates on a background thread.
                Assert.True(await Task.Run(() => validator.Validate(directory.File("good/package.bip"))));
                // Validate is run through Task.Run for both files, so the validator and its
                // ThreadGuard are used off the calling thread.
                Assert.False(await Task.Run(() => validator.Validate(directory.File("empty/package.bip"))));
                Assert.True(verifier.Verify(Package("good"), true));
                Assert.False(verifier.Verify(Package("empty"), true));
            }
            finally
            {
                // Recursive delete in finally removes both folders even when an assertion throws.
                Directory.Delete(root, true);
            }
        }

        [Fact]
        public void On_wifi_the_download_queue_runs_in_the_unlimited_mode()
        {
            var modes = new System.Collections.Generic.List<RemoteResources.DownloadMode>();
            // The queue answers SwitchDownloadMode by appending its first argument, cast to
            // DownloadMode, to modes, so every switch the manager makes is recorded in order.
            var queue = TournamentsTests.Answers.Of<IRemoteResourceDownloadQueue>(("SwitchDownloadMode", (Func<object[], object>) (args => { modes.Add((RemoteResources.DownloadMode) args[0]); return null; })));
            var monitor = TournamentsTests.Answers.Of<Core.Network.INetworkStatusMonitor>(("Status", new Core.Network.NetworkStatus(Core.Network.NetworkConnection.Wifi)));

            // Only the constructor runs and the other four dependencies are null, so any recorded
            // mode comes from construction reading the monitor's Wifi status.
            new RemoteResourceManager(null, queue, null, null, monitor, null);

            // Exactly one switch is expected, and a Wifi connection maps to the Ethernet mode.
            Assert.Equal(new[] { RemoteResources.DownloadMode.Ethernet }, modes);
        }

        [Fact]
        public async Task A_failed_preload_tried_once_gives_up_after_one_attempt()
        {
            var preload = new FailingOncePreload();
            var command = new PreloadResourcesCommand(preload, null, null);

            // PreloadMode.TryOnce must stop after the first false answer; a retry would reach the
            // second call, which succeeds and would make the command return true.
            Assert.False(await command.ExecuteAsync(PackageAttributes.Checkpoints.StoreImagesLoaded, null, CancellationToken.None, PreloadMode.TryOnce));
            Assert.Equal(1, preload.Calls);
        }

        private class FailingOncePreload : IPreloadResources
        {
            public int Calls;
            /// <summary>
            /// Pre-increment makes the first call answer false (Calls becomes 1, and 1 &gt; 1
            /// fails) and every later call answer true.
            /// </summary>
            public Task<bool> PreloadResourcesForCheckpointAsync(PackageAttributes.Checkpoints checkpoint, CancellationToken cancellationToken = default) => Task.FromResult(++Calls > 1);
            public Task<bool> PreloadResourcesForViewAsync(Type type, CancellationToken cancellationToken = default) => Task.FromResult(true);
            public Task<bool> PreloadResourcesForViewAsync(string path, CancellationToken cancellationToken = default) => Task.FromResult(true);
        }

        [Fact]
        public async Task A_lazy_load_cancelled_by_the_queue_does_not_block_the_next_load()
        {
            var queue = new LazyQueue();
            var pulse = new FramePulse();
            // The same LazyQueue instance serves as the downloader, the event notifier and the
            // preloader settings.
            var loader = new LazyAssetsLoader(queue, queue, queue, pulse);

            Assert.Equal(ProcessState.Canceled, await loader.LoadAsync("a", CancellationToken.None));
            // Advances the frame pulse by 200, past the 100 that QueueIdleTimeoutMs reports.
            pulse.Pulsate(200);
            var next = loader.LoadAsync("b", CancellationToken.None);

            // The queue finishes "b" synchronously, so the task is already complete unless the
            // cancelled "a" still holds the loader.
            Assert.True(next.IsCompleted);
            Assert.Equal(ProcessState.Downloaded, await next);
        }

        private class LazyQueue : IDownloadRemoteResourceCommand, IRemoteResourceDownloadQueueEventNotifier, Resources.Remote.ExternalAssetsLazyLoading.IExternalAssetsPreloaderSettings
        {
            public event Action<string> ItemProcessing;
            public event Action<string, ProcessState> ItemProcessed;
            public bool IsEnabled => true;
            public int QueueIdleTimeoutMs => 100;
            public Exception Error => null;

            // The queue cancels "a" on its own; "b" downloads.
            public Task<bool> DownloadAsync(string bundleId, DownloadSettings settings, CancellationToken token)
            {
                // Raises ItemProcessing and then ItemProcessed before returning, so the loader
                // hears the outcome through events and through the returned bool: "a" gets
                // Canceled and false, and any other id gets Downloaded and true.
                ItemProcessing?.Invoke(bundleId);
                ItemProcessed?.Invoke(bundleId, bundleId == "a" ? ProcessState.Canceled : ProcessState.Downloaded);
                return Task.FromResult(bundleId != "a");
            }

            /// <summary>
            /// The view-context overload ignores the context and gives the same answers as the
            /// plain overload.
            /// </summary>
            public Task<bool> DownloadAsync(string bundleId, DownloadSettings settings, BB.Controllers.IViewContext viewContext, CancellationToken token) => DownloadAsync(bundleId, settings, token);
            public void BeginDownload(string bundleId, DownloadSettings settings) { }
        }
    }
}
