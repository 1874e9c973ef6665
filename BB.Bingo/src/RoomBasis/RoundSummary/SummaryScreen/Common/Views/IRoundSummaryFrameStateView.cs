/*
 * Frame around a round summary state that hosts a partial view. It is itself a fly reward points
 * container and also takes another, non-null one through SetFlyRewardContainer. Showing and hiding
 * are offered both as awaitable tasks and as actions, and Static sets a static pose.
 */
using System.Diagnostics.CodeAnalysis;
using System.Threading.Tasks;
using BB.Assets;
using BB.Bingo.RoomBasis.RoundSummary.StateMachine.States.Views;
using ContentSystem.Scenes;
using Monosyne.Actions;

namespace BB.Bingo.RoomBasis.RoundSummary.SummaryScreen.Common.Views
{
    public interface IRoundSummaryFrameStateView : IRoundSummaryStateView, IFlyRewardPointsContainer
    {
        void SetView(IRoundSummaryPartialView view);
        void SetFlyRewardContainer([NotNull] IFlyRewardPointsContainer container);

        Task ShowAsync();

        Task HideAsync();

        void Static();

        AbstractAction GetShowingAction();

        AbstractAction GetHidingAction();
    }
}
