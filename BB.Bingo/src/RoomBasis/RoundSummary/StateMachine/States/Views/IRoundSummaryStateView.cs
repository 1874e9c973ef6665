/*
 * Round summary state view that can hold fly reward points, sets its time scale, and reports a
 * collection size through a Try method with an out Size.
 */
using BB.Assets;
using BB.Bingo.RoomBasis.RoundSummary.SummaryScreen.Common;
using BB.Bingo.RoomBasis.RoundSummary.SummaryScreen.Common.Views;
using ContentSystem.Scenes;
using Monosyne;

namespace BB.Bingo.RoomBasis.RoundSummary.StateMachine.States.Views
{
    public interface IRoundSummaryStateView : IContentView, IDisposableOwner, IFlyRewardPointsContainer
    {
        bool TryGetCollectionSize(out Size size);

        void SetTimeScale(float timeScale);
    }
}
