/*
 * Mutable data holder for the finishing step. It bundles the wheels view with the win outcome
 * (type, total, items, reward) and flags for collection completion and restoration.
 */
using BB.Features.Feed.Model;
using BB.Features.Models.Collections;
using BB.Features.Models.Rewards;
using BB.Slots.Features.BigWinWheels.Views;

namespace BB.Slots.Features.BigWinWheels.Controllers.Parameters
{
    internal class BigWinWheelsFinishControllerParams
    {
        public IBigWinWheelsView View;
        public BigWinType WinType;
        public CollectionItem[] ItemsWon;
        public RewardModel AchievementReward;
        public bool IsCollectionComplete;
        public bool IsRestored;
        public long TotalWin;
    }
}
