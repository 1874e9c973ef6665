using System;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using BB.Features.Resources;
using BB.Features.Resources.Loader;
using BB.Features.Resources.Remote;
using BB.Features.Resources.Remote.Models;
using BB.Utils;
using Core.Storage;
using Monosyne.Threading;
using Xunit;

namespace BB.Features.Tests
{
    public class ResourcesTests
    {
        [Fact]
        public async Task A_downloaded_package_that_checks_out_is_kept_and_an_empty_one_is_refused()
        {
            var root = Path.Combine(Path.GetTempPath(), "g18-package-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(Path.Combine(root, "good"));
            Directory.CreateDirectory(Path.Combine(root, "empty"));
            File.WriteAllText(Path.Combine(root, "good", "package.bip"), "package");
            File.WriteAllText(Path.Combine(root, "empty", "package.bip"), "");
            try
            {
                var directory = new XStorage().OpenDirectory(root);
                var validator = new PackageValidator(new ThreadGuard(new CurrentThreadEnvironment()));
                var verifier = new RemoteResourceVerifier(directory);
                RemoteResourcePackage Package(string path) => new RemoteResourcePackage((id, version, name) => null, id => path) { BundleId = path };

                // The splash loader validates on a background thread.
                Assert.True(await Task.Run(() => validator.Validate(directory.File("good/package.bip"))));
                Assert.False(await Task.Run(() => validator.Validate(directory.File("empty/package.bip"))));
                Assert.True(verifier.Verify(Package("good"), true));
                Assert.False(verifier.Verify(Package("empty"), true));
            }
            finally
            {
                Directory.Delete(root, true);
            }
        }

        [Fact]
        public async Task A_failed_preload_tried_once_gives_up_after_one_attempt()
        {
            var preload = new FailingOncePreload();
            var command = new PreloadResourcesCommand(preload, null, null);

            Assert.False(await command.ExecuteAsync(PackageAttributes.Checkpoints.StoreImagesLoaded, null, CancellationToken.None, PreloadMode.TryOnce));
            Assert.Equal(1, preload.Calls);
        }

        private class FailingOncePreload : IPreloadResources
        {
            public int Calls;
            public Task<bool> PreloadResourcesForCheckpointAsync(PackageAttributes.Checkpoints checkpoint, CancellationToken cancellationToken = default) => Task.FromResult(++Calls > 1);
            public Task<bool> PreloadResourcesForViewAsync(Type type, CancellationToken cancellationToken = default) => Task.FromResult(true);
            public Task<bool> PreloadResourcesForViewAsync(string path, CancellationToken cancellationToken = default) => Task.FromResult(true);
        }
    }
}
