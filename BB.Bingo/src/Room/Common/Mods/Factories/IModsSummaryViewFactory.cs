/*
 * Loads a round summary partial view for a modifier, typed by the caller as any class implementing
 * IRoundSummaryPartialView and wrapped in an OperationResult.
 */
using System.Threading;
using System.Threading.Tasks;
using BB.Bingo.RoomBasis.RoundSummary.SummaryScreen.Common.Views;
using Core;

namespace BB.Bingo.Room.Common.Mods.Factories
{
    public interface IModsSummaryViewFactory
    {
        Task<OperationResult<T>> GetSummaryViewAsync<T>(BingoModifiers mod, CancellationToken token) where T : class, IRoundSummaryPartialView;
    }
}
