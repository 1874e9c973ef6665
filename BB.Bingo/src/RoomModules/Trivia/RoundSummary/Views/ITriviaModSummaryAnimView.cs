/*
 * Describes a round summary animation view that also supplies fly reward points. It takes an event
 * reward view, raises ReadyToShowRewards, and plays asynchronously through PlayAsync.
 */
using BB.Assets;
using BB.Bingo.RoomBasis.RoundSummary.SummaryScreen.Common;
using BB.Bingo.RoomBasis.RoundSummary.SummaryScreen.Common.Views;
using ContentSystem.Scenes;
using System;
using System.Threading.Tasks;

namespace BB.Bingo.RoomModules.Trivia.RoundSummary.Views
{
    internal interface ITriviaModSummaryAnimView : IRoundSummaryPartialView,
        IContentView,
        IDisposableOwner,
        IFlyRewardPointsContainer
    {
        event Action ReadyToShowRewards;

        void SetEventRewardView(ITriviaModSummaryRewardView view);

        Task PlayAsync();
    }
}
