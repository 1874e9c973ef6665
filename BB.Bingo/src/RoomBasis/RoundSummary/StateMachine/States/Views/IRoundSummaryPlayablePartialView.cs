/*
 * Partial round summary view that can hold fly reward points and can be played either without a
 * task through Play or awaited through PlayAsync.
 */
using System.Threading.Tasks;
using BB.Assets;
using BB.Bingo.RoomBasis.RoundSummary.SummaryScreen.Common;
using BB.Bingo.RoomBasis.RoundSummary.SummaryScreen.Common.Views;
using ContentSystem.Scenes;

namespace BB.Bingo.RoomBasis.RoundSummary.StateMachine.States.Views
{
    public interface IRoundSummaryPlayablePartialView : IRoundSummaryPartialView, IContentView, IDisposableOwner, IFlyRewardPointsContainer
    {
        void Play();

        Task PlayAsync();
    }
}
