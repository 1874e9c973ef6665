/*
 * Starts background downloads for the scene objects of round-achievement rewards listed in a round
 * summary context. Load filters the rewards and takes their item ids. It then begins one remote
 * download per id without waiting for any of them.
 */
using BB.Assets;
using BB.Bingo.Common.Extentions;
using BB.Bingo.Room.EndRound.RoundSummary.Common.Models;
using BB.Bingo.Room.Round.Common;
using BB.Features.Resources.Remote.Commands;
using BB.Features.Resources.Remote.Models;
using System.Collections.Generic;
using System.Linq;

namespace BB.Bingo.RoomBasis.RoundSummary.Common
{
    internal class RoundSummaryAssetsLoader : IRoundSummaryAssetsLoader
    {
        private readonly IDownloadRemoteResourceCommand _downloadRemoteResourceCommand;

        public RoundSummaryAssetsLoader(IDownloadRemoteResourceCommand downloadRemoteResourceCommand)
        {
            _downloadRemoteResourceCommand = downloadRemoteResourceCommand;
        }

        public void Load(RoundSummaryContext context)
        {
            // The LINQ query is deferred; it is only evaluated by the foreach in
            // LoadAchievementsViews.
            var achievementsIds = context
                .RewardsToDispatch
                .Where(r => r.IsRoundAchievementReward())
                .Select(r => r.ItemId);

            LoadAchievementsViews(achievementsIds);
        }

        private void LoadAchievementsViews(IEnumerable<int> ids)
        {
            foreach (var id in ids)
            {
                // For id 42, the path becomes "dynamic/features/achievements/42/scene.object"
                // before it is turned into a content key.
                var key = ResourceMetadataUtils.GetContentNodeKey($"dynamic/features/achievements/{id}/scene.object");
                // Only starts the download; Load returns before it finishes. An id that appears
                // twice in the rewards is requested twice.
                _downloadRemoteResourceCommand.BeginDownload(key, DownloadSettings.Default);
            }
        }
    }
}
