/*
 * Pre-round progress widget view assembled from parts that are set on it: milestone views, section
 * views, a character, expanded views and a road progress view. Callers then push progress, jackpot
 * amount, draw order and timing settings into it. It raises UnwrappedManually and offers awaitable
 * auto-collapse and expanded auto-scroll.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using BB.Assets;
using BB.Bingo.RoomModules.BingoProgressive.Common.Models;
using BB.Bingo.RoomModules.BingoProgressive.PreRoundProgressWidget.Milestone;
using ContentSystem.Scenes;

namespace BB.Bingo.RoomModules.BingoProgressive.PreRoundProgressWidget
{
    internal interface IBingoProgressivePreRoundProgressWidgetView : IContentView, IDisposableOwner
    {
        event Action UnwrappedManually;

        void SetMilestoneViews(IReadOnlyCollection<IMilestoneProgressView> views);
        void SetMilestoneSectionViews(IReadOnlyCollection<IBingoProgressiveMapSectionView> sections);
        void SetMilestoneCharacterView(IMilestoneProgressCharacterView characterView);
        void SetMilestoneExpandedViews(IReadOnlyCollection<IMilestoneExpandedProgressView> expandedViews);
        void SetProgress(ProgressModel progress, BingoProgressiveMilestoneModel currentMilestone);
        /// <summary>
        /// Takes a token so a pending wait for auto-collapse can be cancelled.
        /// </summary>
        Task WaitForAutoCollapseAsync(CancellationToken token);
        Task ShowExpandedWithAutoScrollAsync();
        void SetJackpotAmount(long amount);
        void SetJackpotTooltipShowInMapCoefficient(float coefficient);
        /// <summary>
        /// The timeout is an int in ms, while the auto-scroll duration is a float.
        /// </summary>
        void SetAutoCollapseTimeout(int autoCollapseTimeoutMs);
        void SetAutoScrollDuration(float autoScrollDurationMs);
        void HidePromoReward();
        void SetRoadProgressView(IBingoProgressiveRoadProgressView roadProgressView);
        void SetMapDrawOrder(BingoProgressiveMapDrawOrderModel mapDrawOrder);
    }
}
