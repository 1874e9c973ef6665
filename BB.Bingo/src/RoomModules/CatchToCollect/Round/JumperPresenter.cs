/*
 * Turns a jumper's change of state into card visuals. PresentAsync compares the previous state
 * info with the current one and picks one transition: show on a card, hide from a card, daub the
 * cell, or move by hiding on the old card and showing on the new one. Showing stores its task on
 * the jumper, and hiding awaits that task, so a hide never overtakes an unfinished show. Cells
 * that are missing or already validly daubed are left untouched by hide and daub.
 */
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using BB.Bingo.RoomBasis.BingoCards.Card;
using BB.Bingo.RoomBasis.BingoCards.Card.Cell;
using BB.Bingo.RoomBasis.BingoCards.Card.Common.Models;
using BB.Bingo.RoomBasis.BingoCards.Common;
using BB.Bingo.Room.Common.Mods;
using BB.Bingo.RoomModules.CatchToCollect.Common.Models;
using BB.MonosyneExt.Utils;
using Core.Utils;
using Monosyne.Scene.Components;

namespace BB.Bingo.RoomModules.CatchToCollect.Round {
    internal static class JumperPresenter {
        private const string IdleStartStateLabel = "start";
        private const string IdleAnimatedStateLabel = "anim";

        /// <summary>
        /// The checks are ordered. Example: Showed followed by Collected skips the first two checks
        /// and daubs the cell. Showed followed by Showed with IsMoved hides on the previous card
        /// without animation and, in parallel, shows on the new card. Any other combination
        /// completes at once. Each card lookup uses the dictionary indexer, so a card id that is
        /// not in the dictionary throws.
        /// </summary>
        public static Task PresentAsync(Jumper jumper, IReadOnlyDictionary<int, IBingoCard> cards,
            CancellationToken token) {
            var stateInfo = jumper.StateInfo;
            var previousStateInfo = jumper.PreviousStateInfo;
            var prevState = previousStateInfo.state;
            var state = stateInfo.state;
            if (prevState == JumperState.Hid && state == JumperState.Showed) {
                var card = cards[stateInfo.card];
                return ShowIdleAsync(jumper, card, token);
            }

            if (prevState == JumperState.Showed && state == JumperState.Hid) {
                // Hiding works on the previous info, because that is where the jumper was shown.
                var card = cards[previousStateInfo.card];
                return HideJumperAsync(jumper, card, true, token);
            }

            if (prevState != JumperState.Collected && state == JumperState.Collected) {
                var card = cards[stateInfo.card];
                DaubJumper(jumper, card);
                return TaskUtils.CompletedTask;
            }

            if (state == JumperState.Showed && jumper.IsMoved) {
                var previousCard = cards[previousStateInfo.card];
                var card = cards[stateInfo.card];
                return Task.WhenAll(HideJumperAsync(jumper, previousCard, false, token),
                    ShowIdleAsync(jumper, card, token));
            }

            return TaskUtils.CompletedTask;
        }

        /// <summary>
        /// Moves the current cell's feature component to the animated state if the cell has one;
        /// otherwise returns a completed task.
        /// </summary>
        public static Task ShowInfoWarningAsync(Jumper jumper, IReadOnlyDictionary<int, IBingoCard> cards) {
            var card = cards[jumper.StateInfo.card];
            if (card.TryGetCellFeatureComponentHolder(jumper.StateInfo.square,
                out IControlComponentHolder holder)) {
                return holder.ToStateAsync(IdleAnimatedStateLabel);
            }

            return Task.CompletedTask;
        }

        /// <summary>
        /// Applies the mod in static mode and then sets the cell's component to the start state.
        /// </summary>
        private static async Task ShowIdleAsync(Jumper jumper, IBingoCard card, CancellationToken token) {
            var modAdded = new CellModModel(BingoModifiers.CatchToCollect, jumper.StateInfo.square, "",
                CellModState.WaitingForActivation) {IsStaticMode = true};
            var jumperShowing = card.ApplyModAsync(modAdded, true, token);
            // The task is stored before it is awaited, so a hide that starts during the show can
            // await it.
            jumper.ShowingTask = jumperShowing;
            await jumperShowing;
            if (card.TryGetCellFeatureComponentHolder(jumper.StateInfo.square,
                out IControlComponentHolder holder)) {
                holder.ToState(IdleStartStateLabel);
            }
        }

        private static async Task HideJumperAsync(Jumper jumper, IBingoCard card,
            bool animationRequested, CancellationToken token) {
            // Skips the hide if the previous square has no cell or that cell is already validly
            // daubed, so a daubed cell keeps its mod.
            if (!card.CellsByIndexes.TryGetValue(jumper.PreviousStateInfo.square, out var cell) ||
                cell.IsValidDaubed) {
                return;
            }

            var modRemoved = new CellModModel(BingoModifiers.CatchToCollect, jumper.PreviousStateInfo.square, "",
                CellModState.WaitingForActivation);
            // Waits for any show in progress before revoking the mod.
            await jumper.ShowingTask;
            // ShowingTask is read again after the await. On the move path, ShowIdleAsync may by
            // then have stored a newer task, but that path passes animationRequested false, so the
            // flag stays false there.
            var isImmediately = jumper.ShowingTask.IsCompleted && animationRequested;
            await card.RevokeModAsync(modRemoved, isImmediately, token);
        }

        /// <summary>
        /// Presses the cell on the jumper's current square with the CatchToCollect initiator.
        /// Missing or already daubed cells are ignored, so a repeated Collected transition does not
        /// press twice.
        /// </summary>
        private static void DaubJumper(Jumper jumper, IBingoCard card) {
            if (!card.CellsByIndexes.TryGetValue(jumper.StateInfo.square, out var cell) ||
                cell.IsValidDaubed) {
                return;
            }

            cell.ForcePress(CellPressInitiator.CatchToCollect);
        }
    }
}
