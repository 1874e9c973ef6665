/*
 * Plays round summary states on a view for a controller and context as an awaitable, cancellable
 * task. It also has a separate Cancel call and a settable float speed scale.
 */
using System.Threading;
using System.Threading.Tasks;
using BB.Bingo.Room.Round.Common;
using BB.Bingo.RoomBasis.RoundSummary.SummaryScreen;
using BB.Controllers;
using Monosyne.Scene.V3;

namespace BB.Bingo.RoomBasis.RoundSummary.StateMachine
{
    internal interface IRoundSummaryStateMachine
    {
        void SetSpeedScale(float speed);

        Task PlayAsync(IRoundSummaryView view, ControllerBase controller, RoundSummaryContext context, CancellationToken cancellationToken);

        void Cancel();
    }
}
