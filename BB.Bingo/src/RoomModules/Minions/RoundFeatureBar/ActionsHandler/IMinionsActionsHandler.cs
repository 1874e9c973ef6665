/*
 * Declares one awaitable, cancellable handler for a read-only list of card actions, with a
 * fast-mode flag.
 */
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using BB.Bingo.RoomModules.Minions.Common.Models.Actions;

namespace BB.Bingo.RoomModules.Minions.RoundFeatureBar.ActionsHandler
{
    internal interface IMinionsActionsHandler
    {
        Task HandleAsync(IReadOnlyList<MinionsActionModelBase> cardActions, bool isFastMode, CancellationToken cancellationToken);
    }
}
