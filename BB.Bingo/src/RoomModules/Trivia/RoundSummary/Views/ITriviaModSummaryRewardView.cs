/*
 * Describes a round summary reward view that supplies fly reward points and plays asynchronously.
 * It raises FlyOutPointActivated as an event separate from the PlayAsync task.
 */
using BB.Assets;
using BB.Bingo.RoomBasis.RoundSummary.SummaryScreen.Common;
using BB.Bingo.RoomBasis.RoundSummary.SummaryScreen.Common.Views;
using ContentSystem.Scenes;
using System;
using System.Threading.Tasks;

namespace BB.Bingo.RoomModules.Trivia.RoundSummary.Views
{
    internal interface ITriviaModSummaryRewardView : IRoundSummaryPartialView,
        IContentView,
        IDisposableOwner,
        IFlyRewardPointsContainer
    {
        event Action FlyOutPointActivated;

        Task PlayAsync();
    }
}
