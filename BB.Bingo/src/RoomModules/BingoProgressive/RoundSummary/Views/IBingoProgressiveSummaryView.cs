/*
 * Round-summary part for this feature. Callers set reward and progress item views and the points,
 * bingo and progress counts, then run the progress display and the awaitable milestone, promo or
 * jackpot state displays. The ProgressShown event marks the progress display, and its ProgressBar
 * node is exposed directly.
 */
using System;
using BB.Assets;
using BB.Bingo.RoomBasis.RoundSummary.SummaryScreen.Common;
using BB.Bingo.RoomBasis.RoundSummary.SummaryScreen.Common.Views;
using ContentSystem.Scenes;
using Monosyne.Scene.V3.Widgets;

namespace BB.Bingo.RoomModules.BingoProgressive.RoundSummary.Views
{
    internal interface IBingoProgressiveSummaryView : IRoundSummaryPartialView, IFlyRewardPointsContainer
    {
        event Action ProgressShown;
        ProgressBarNode ProgressBar { get; }
        void ClearProgressItemsViews();
        void SetPromoState(bool active);
        void SetJackpotReward(IContentView view, string text = "");
        void SetMilestoneReward(IContentView view, string text = "");
        void SetPromoReward(IContentView view);
        void SetStartProgressItemView(IContentView view);
        void SetEndProgressItemView(IContentView view);
        void ShowProgress();
        void ShowExtraProgress();
        System.Threading.Tasks.Task ShowMilestoneStateAsync(int type);
        System.Threading.Tasks.Task ShowPromoStateAsync();
        System.Threading.Tasks.Task ShowJackpotStateAsync();
        void SetPointsAmount(int amount);
        void SetBingosAmount(int amount);
        /// <summary>
        /// Progress is given as an integer value against an integer maxValue.
        /// </summary>
        void SetProgress(int value, int maxValue);
        void ClearReward();
    }
}
