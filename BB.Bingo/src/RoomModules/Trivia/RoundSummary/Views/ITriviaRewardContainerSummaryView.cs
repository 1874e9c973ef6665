/*
 * Declares a public round summary reward container view that is a content view, disposable owner
 * and fly reward points container, with an awaitable PlayAsync.
 */
using BB.Assets;
using BB.Bingo.RoomBasis.RoundSummary.SummaryScreen.Common;
using BB.Bingo.RoomBasis.RoundSummary.SummaryScreen.Common.Views;
using ContentSystem.Scenes;
using System.Threading.Tasks;

namespace BB.Bingo.RoomModules.Trivia.RoundSummary.Views
{
    public interface ITriviaRewardContainerSummaryView : IRoundSummaryPartialView,
        IContentView,
        IDisposableOwner,
        IFlyRewardPointsContainer
    {
        Task PlayAsync();
    }
}
