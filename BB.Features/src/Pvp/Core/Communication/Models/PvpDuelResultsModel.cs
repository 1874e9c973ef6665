/*
 * Domain form of one duel's results: rewards, feed post, progress update, per-user statistics,
 * refunded game ids and recompletion event state. PvpEventModel.ProcessResults copies the progress
 * update, users, refund ids and recompletion data into the running event.
 */
using System;
using BB.Features.Models.Rewards;
using BB.Features.Feed.Model;
using BB.Features.Pvp.Core.Models;

namespace BB.Features.Pvp.Core.Communication.Models
{
    internal class PvpDuelResultsModel
    {
        /// <summary>
        /// Shared placeholder with empty arrays and null references; its HasRewards is false
        /// because ProcessedRewards is empty.
        /// </summary>
        public static readonly PvpDuelResultsModel Empty = new(
            Array.Empty<RewardModel>(),
            Array.Empty<RewardModel>(),
            feedpost: null,
            progressUpdate: null,
            users: Array.Empty<PvpDuelResultsUserModel>(),
            refundGameIds: Array.Empty<string>(),
            recompletionData: null);

        public readonly RewardModel[] RewardSkins;
        public readonly RewardModel[] ProcessedRewards;
        public readonly FeedpostModel Feedpost;
        public readonly PvpProgressUpdateModel ProgressUpdate;
        public readonly PvpDuelResultsUserModel[] Users;
        public readonly string[] RefundGameIds;
        public readonly bool HasRewards;
        public readonly PvpEventModel RecompletionData;

        public PvpDuelResultsModel(RewardModel[] rewardSkins, RewardModel[] processedRewards, FeedpostModel feedpost, PvpProgressUpdateModel progressUpdate, PvpDuelResultsUserModel[] users,
            string[] refundGameIds, PvpEventModel recompletionData)
        {
            RewardSkins = rewardSkins;
            ProcessedRewards = processedRewards;
            Feedpost = feedpost;
            ProgressUpdate = progressUpdate;
            Users = users;
            RefundGameIds = refundGameIds;
            // Only ProcessedRewards counts, not RewardSkins, so processedRewards must be non-null;
            // e.g. two processed rewards with no skins give true.
            HasRewards = ProcessedRewards.Length > 0;
            RecompletionData = recompletionData;
        }
    }
}
