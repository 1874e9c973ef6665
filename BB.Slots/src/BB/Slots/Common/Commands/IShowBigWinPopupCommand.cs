/*
 * Contract for showing a big-win popup in a view context; the task yields a bool wrapped in an
 * OperationResult.
 */
using BB.Controllers;
using BB.Features.Feed.Model;
using BB.UI.ShowingBehavior;
using Core;
using System.Threading;
using System.Threading.Tasks;

namespace BB.Slots.Common.Commands
{
    public interface IShowBigWinPopupCommand
    {
        Task<OperationResult<bool>> ExecuteAsync(long coinsWon, BigWinType winType, IViewContext viewContext, CancellationToken token);
    }
}
