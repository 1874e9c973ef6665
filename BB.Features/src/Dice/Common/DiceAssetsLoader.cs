/*
 * Starts background downloads for the dice board bundles that missions other than the current one
 * need, on top of the shared AssetsLoader plumbing. GetOptionalBundlesToDownload builds the bundle
 * paths from the mission data in DataFacade. ScheduleOptionalResourcesDownload skips bundles
 * already on disk and starts a high-priority download for each of the rest without awaiting it.
 */
using System.Linq;
using System.Threading;
using BB.Features.Dice.Common.Data;
using BB.Features.Resources.Remote;
using BB.Features.Resources.Remote.Assets;
using BB.Features.Resources.Remote.Commands;
using BB.Features.Resources.Remote.Models;
using Core.Utils;
using RemoteResources;

namespace BB.Features.Dice.Common
{
    internal abstract class DiceAssetsLoader : AssetsLoader, IDiceAssetsLoader
    {
        protected IDiceMinigameDataFacade DataFacade { get; }

        protected DiceAssetsLoader(
            IDiceMinigameDataFacade dataFacade,
            ProgressReporter<string> progressReporter,
            IRemoteResourceManager remoteResourceManager,
            IDownloadRemoteResourceCommand downloadRemoteResourceCommand)
            : base(progressReporter, remoteResourceManager, downloadRemoteResourceCommand)
        {
            DataFacade = dataFacade;
        }

        public void ScheduleOptionalResourcesDownload(CancellationToken token)
        {
            string[] bundlesToDownload = GetOptionalBundlesToDownload();
            foreach (string s in bundlesToDownload)
            {
                // Bundles already on disk are skipped, so only missing ones trigger a request.
                if (!RemoteResourceManager.IsDownloaded(s))
                {
                    // The returned task is not awaited; it goes to AvoidUnobserved, so the method
                    // returns before any download finishes, and the token is handed to every
                    // download it starts.
                    DownloadRemoteResourceCommand.DownloadAsync(
                            s,
                            DownloadSettings.WithHighPriority,
                            token)
                        .AvoidUnobserved();
                }
            }
        }

        /// <summary>
        /// Virtual so a derived loader can supply its own bundle list.
        /// </summary>
        protected virtual string[] GetOptionalBundlesToDownload()
        {
            // Keeps missions with a non-empty BoardTheme other than the current one, maps each to
            // its board bundle path and removes duplicates: two missions on theme "x" give one
            // "dynamic/features/dice/boards/x". If another mission shares the current mission's
            // theme, that path is still included.
            return DataFacade.Missions
                .Where(m => !string.IsNullOrEmpty(m.BoardTheme) && m.Index != DataFacade.CurrentMissionIndex)
                .Select(m => string.Format("dynamic/features/dice/boards/{0}", m.BoardTheme))
                .Distinct()
                .ToArray();
        }
    }
}
