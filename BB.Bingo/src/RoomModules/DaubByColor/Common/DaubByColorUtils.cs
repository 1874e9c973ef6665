/*
 * Turns event subscriptions into awaitable tasks that finish when a matching event arrives: by int
 * id, by card cell, or by a modifier on a cell. Each helper subscribes through the given subscribe
 * and unsubscribe delegates and waits on a TaskCompletionSource. It unsubscribes when the wait
 * ends. Cancelling the token also ends the wait.
 */
using BB.Bingo.RoomModules.DaubByColor.Common.Models;
using BB.Features.Utils;
using Monosyne;
using System;
using System.Threading;
using System.Threading.Tasks;

namespace BB.Bingo.RoomModules.DaubByColor.Common
{
    internal static class DaubByColorUtils
    {
        public static async Task RegisterEventHandlerCreatureAsync(Action<Action<int>> subscribe, Action<Action<int>> unsubscribe, int creatureId, CancellationToken token)
        {
            // TrySetResult is used in both the handler and the cancellation callback, so whichever
            // comes first completes the task, and later calls do nothing.
            TaskCompletionSource<Unit> tcs = new TaskCompletionSource<Unit>();
            void DaubHandler(int id)
            {
                // Events for other ids are ignored, and the subscription stays open until the
                // matching id arrives.
                if (creatureId == id)
                {
                    tcs.TrySetResult(Unit.Nothing);
                }
            }
            using (EventUtils.CreateDisposableSubscription(subscribe, unsubscribe, DaubHandler))
            using (token.Register(() => tcs.TrySetResult(Unit.Nothing)))
            {
                await tcs.Task;
            }
        }

        public static async Task RegisterEventHandlerCellAsync(Action<Action<DaubByColorDaubedCellModel>> subscribe,
            Action<Action<DaubByColorDaubedCellModel>> unsubscribe, DaubByColorDaubedCellModel daub, CancellationToken token)
        {
            TaskCompletionSource<Unit> tcs = new TaskCompletionSource<Unit>();
            void DaubHandler(DaubByColorDaubedCellModel dc)
            {
                // A cell matches only when both CardId and SquareId equal those of the awaited
                // cell.
                if (daub.CardId != dc.CardId || daub.SquareId != dc.SquareId)
                    return;
                tcs.TrySetResult(Unit.Nothing);
            }
            using (EventUtils.CreateDisposableSubscription(subscribe, unsubscribe, DaubHandler))
            using (token.Register(() => tcs.TrySetResult(Unit.Nothing)))
            {
                await tcs.Task;
            }
        }

        public static async Task RegisterEventHandlerModifierAsync(Action<Action<DaubByColorModifierModel>> subscribe,
            Action<Action<DaubByColorModifierModel>> unsubscribe, DaubByColorDaubedCellModel daub, DaubByColorInitiatorType initiatorType,
            CancellationToken token)
        {
            TaskCompletionSource<Unit> tcs = new TaskCompletionSource<Unit>();
            void DaubHandler(DaubByColorModifierModel dc)
            {
                // For a free-daub initiator, only the plain DaubByColor modifier counts, and every
                // other modifier on the same cell is skipped.
                if (initiatorType == DaubByColorInitiatorType.FreeDaub && dc.Modifier != Room.Common.Mods.BingoModifiers.DaubByColor)
                    return;
                // The match is made on the modifier's own cell, not on the cells it affects.
                if (daub.CardId != dc.ModifierCell.CardId || daub.SquareId != dc.ModifierCell.SquareId)
                    return;
                tcs.TrySetResult(Unit.Nothing);
            }
            using (EventUtils.CreateDisposableSubscription(subscribe, unsubscribe, DaubHandler))
            using (token.Register(() => tcs.TrySetResult(Unit.Nothing)))
            {
                await tcs.Task;
            }
        }
    }
}
