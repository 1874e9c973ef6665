/*
 * Builds the remote bundle paths for the pick-a-pack feature from the theme name in the data
 * context and downloads them through the shared AssetsLoader machinery. The popups and minigame
 * bundles go to the base class through the GetBundlesToDownload override. The sticker cards and
 * rewards bundles are fetched separately, in a background task started by
 * ScheduleOptionalResourcesDownload. Both path sets read ThemeName each time they are built, so a
 * theme change on the context affects the next call.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using BB.Features.PickPack.Data;
using BB.Features.Resources.Remote;
using BB.Features.Resources.Remote.Assets;
using BB.Features.Resources.Remote.Commands;
using BB.Features.Resources.Remote.Models;
using BB.Utils;
using Core.Utils;

namespace BB.Features.PickPack
{
    internal class PickPackAssetsLoader : AssetsLoader, IPickPackAssetsLoader
    {
        private readonly IPickPackDataContext _context;

        public PickPackAssetsLoader(IPickPackDataContext context, RemoteResources.ProgressReporter<string> progressReporter,
            IRemoteResourceManager remoteResourceManager, IDownloadRemoteResourceCommand downloadRemoteResourceCommand)
            : base(progressReporter, remoteResourceManager, downloadRemoteResourceCommand)
        {
            _context = context;
        }

        /// <summary>
        /// Paths are rebuilt on every call rather than cached, so they always follow the current
        /// ThemeName.
        /// </summary>
        protected override string[] GetBundlesToDownload()
        {
            return new[]
            {
                $"dynamic/features/pick_a_pack/main/themes/{_context.ThemeName}/popups",
                $"dynamic/features/pick_a_pack/main/themes/{_context.ThemeName}/minigame"
            };
        }
        
        public void ScheduleOptionalResourcesDownload(CancellationToken token)
        {
            // The download task is not awaited, so the caller returns at once; the task is handed
            // to AvoidUnobserved instead.
            DownloadOptionalResourcesAsync(token).AvoidUnobserved();
        }
        
        private async Task DownloadOptionalResourcesAsync(CancellationToken token)
        {
            var resourceRequests = new List<Task>();
            foreach (var bundle in GetOptionalBundlesToDownload())
            {
                if (!RemoteResourceManager.IsDownloaded(bundle))
                {
                    resourceRequests.Add(DownloadRemoteResourceCommand.DownloadAsync(bundle,
                        DownloadSettings.WithHighPriority, token));
                }
            }

            using (StopwatchHelper.Profile("Download optional pick pack resources"))
            {
                // Pending downloads run concurrently and are awaited together; if every bundle is
                // already downloaded the list is empty and WhenAll completes at once.
                await Task.WhenAll(resourceRequests);
            }
        }
        
        private string[] GetOptionalBundlesToDownload()
        {
            return new []
            {
                $"dynamic/features/pick_a_pack/album/themes/{_context.ThemeName}/sticker_cards",
                $"dynamic/features/pick_a_pack/main/themes/{_context.ThemeName}/rewards"
            };
        }
    }
}
