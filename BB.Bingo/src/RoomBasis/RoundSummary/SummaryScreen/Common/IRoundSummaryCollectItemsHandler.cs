/*
 * Handles collecting items on the round summary: it takes a non-null controller and non-null state
 * parameters and returns a non-null task for the caller to await.
 */
using JetBrains.Annotations;
using System.Threading.Tasks;
using BB.Bingo.RoomBasis.RoundSummary.StateMachine.States;
using BB.Controllers;

namespace BB.Bingo.RoomBasis.RoundSummary.SummaryScreen.Common
{
    public interface IRoundSummaryCollectItemsHandler
    {
        [NotNull]
        Task HandleAsync(
            [NotNull] [ItemNotNull] ControllerBase controller,
            [NotNull] RoundSummaryStateParameters parameters);
    }
}
