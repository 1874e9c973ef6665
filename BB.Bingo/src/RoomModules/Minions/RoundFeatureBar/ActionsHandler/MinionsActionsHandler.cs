/*
 * Plays a card's server-sent minion actions through the card's over-card view. HandleAsync walks
 * the list in order and awaits each action, and HandleActionAsync reads the action's Type, casts
 * the model to the class that Type implies and starts one task per creature, cell or move entry,
 * joined with Task.WhenAll. Die, Collect, Daub and Teleport go through private helpers that wrap
 * the animation with its side effects: a card event, a server confirm, a daub effect view from the
 * factory, or a new creature view. Every step checks the same cancellation token; once it is set,
 * no further action starts and no confirm or cell press is sent.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using BB.Assets;
using BB.Bingo.RoomBasis.BingoCards.Card;
using BB.Bingo.RoomBasis.BingoCards.Common;
using BB.Bingo.RoomModules.Minions.Common;
using BB.Bingo.RoomModules.Minions.Common.Communication.Services;
using BB.Bingo.RoomModules.Minions.Common.Models;
using BB.Bingo.RoomModules.Minions.Common.Models.Actions;
using BB.Bingo.RoomModules.Minions.RoundFeatureBar.Views;
using BB.Utils;
using Monosyne.Components;

namespace BB.Bingo.RoomModules.Minions.RoundFeatureBar.ActionsHandler
{
    /// <summary>
    /// Plays a card's minion actions one after another on the card's over-card view; the creatures
    /// of one action act together. Dies and collects are confirmed to the server, and a daub
    /// presses the card's cell, only when their animation ran to the end.
    /// </summary>
    internal class MinionsActionsHandler : IMinionsActionsHandler
    {
        private readonly IMinionsOverCardView _overCardView;
        private readonly IBingoCard _bingoCard;
        private readonly IMinionsViewsFactory _minionsViewsFactory;
        private readonly IMinionsCommunicationService _minionsCommunicationService;
        private readonly MinionsEventAggregator _minionsEventAggregator;
        private readonly MinionsConfig _config;

        public MinionsActionsHandler(
            IMinionsOverCardView overCardView,
            IBingoCard bingoCard,
            IMinionsViewsFactory minionsViewsFactory,
            IMinionsCommunicationService minionsCommunicationService,
            MinionsEventAggregator minionsEventAggregator,
            IMinionsInfoProvider minionsInfoProvider)
        {
            _overCardView = overCardView;
            _bingoCard = bingoCard;
            _minionsViewsFactory = minionsViewsFactory;
            _minionsCommunicationService = minionsCommunicationService;
            _minionsEventAggregator = minionsEventAggregator;
            // Config is read once here; if the provider later replaces it, this handler keeps the
            // instance it got at construction.
            _config = minionsInfoProvider.Config;
        }

        /// <summary>
        /// An empty list returns at once, and actions never overlap, since each one is awaited
        /// before the next starts.
        /// </summary>
        public async Task HandleAsync(IReadOnlyList<MinionsActionModelBase> cardActions, bool isFastMode, CancellationToken cancellationToken)
        {
            foreach (var action in cardActions)
            {
                await HandleActionAsync(action, isFastMode, cancellationToken);
                // Checked after the await, so an action cut short by cancellation still completes
                // its WhenAll, because its tasks return early, before the loop stops; later
                // actions are never started.
                if (cancellationToken.IsCancellationRequested)
                {
                    return;
                }
            }
        }

        /// <summary>
        /// Switches on Type, since Collect and Daub share one model class and Move and Teleport
        /// another.
        /// </summary>
        private Task HandleActionAsync(MinionsActionModelBase action, bool isFastMode, CancellationToken token)
        {
            // A type with no case here is skipped as an already completed task rather than raising
            // an error. An action with no entries gives Task.WhenAll an empty set, which completes
            // at once.
            switch (action.Type)
            {
                case MinionsActionType.Tease:
                    return Task.WhenAll(((MinionsTeaseActionModel)action).CreatureIds
                        .Select(id => _overCardView.ShowTeaseActionAsync(id, isFastMode, token)));
                case MinionsActionType.Die:
                    return Task.WhenAll(((MinionsDieActionModel)action).CreatureIds
                        .Select(id => DieAsync(id, isFastMode, token)));
                case MinionsActionType.Reward:
                    return Task.WhenAll(((MinionsRewardActionModel)action).RewardModels
                        .Select(r => _overCardView.ShowRewardActionAsync(r.CreatureId, isFastMode, token)));
                case MinionsActionType.Collect:
                    return Task.WhenAll(((MinionsHandleCellActionModel)action).CellModels
                        .Select(c => CollectAsync(c, isFastMode, token)));
                case MinionsActionType.Daub:
                    return Task.WhenAll(((MinionsHandleCellActionModel)action).CellModels
                        .Select(c => DaubAsync(c, isFastMode, token)));
                case MinionsActionType.Move:
                    // The duration is picked once per action, so every creature in one move
                    // travels for the same time: FastCreatureMoveDurationMs in fast mode and
                    // CreatureMoveDurationMs otherwise.
                    var durationMs = isFastMode ? _config.FastCreatureMoveDurationMs : _config.CreatureMoveDurationMs;
                    return Task.WhenAll(((MinionsMoveActionModel)action).MoveModels
                        .Select(m => _overCardView.ShowMoveActionAsync(m.CreatureId, m.SquareIndex, durationMs, isFastMode, token)));
                case MinionsActionType.Teleport:
                    // Teleport reads the same move entries as Move, but first creates a new
                    // creature view for each entry.
                    return Task.WhenAll(((MinionsMoveActionModel)action).MoveModels
                        .Select(m => TeleportAsync(m, isFastMode, token)));
                default:
                    return Task.CompletedTask;
            }
        }

        /// <summary>
        /// The view drops the creature even when cancelled, so the card's creature count follows
        /// it either way.
        /// </summary>
        private async Task DieAsync(int creatureId, bool isFastMode, CancellationToken token)
        {
            await _overCardView.ShowDieActionAsync(creatureId, isFastMode, token);
            _minionsEventAggregator.CreatureDie.Raise(_bingoCard.Id);
            if (token.IsCancellationRequested)
            {
                return;
            }

            _minionsCommunicationService.SendCreatureDieConfirm(_bingoCard.Id, creatureId);
        }

        private async Task CollectAsync(MinionsCreatureCellModel model, bool isFastMode, CancellationToken token)
        {
            await _overCardView.ShowCollectActionAsync(model.CreatureId, isFastMode, token);
            if (token.IsCancellationRequested)
            {
                return;
            }

            _minionsCommunicationService.SendCollectConfirm(_bingoCard.Id, model.CreatureId, model.CellIndex);
        }

        /// <summary>
        /// The daub effect is put on the cell for the length of the daub and disposed after it.
        /// </summary>
        private async Task DaubAsync(MinionsCreatureCellModel model, bool isFastMode, CancellationToken token)
        {
            // The cell is looked up before any view is created, so CellIndex must be present in
            // CellsByIndexes.
            var cell = _bingoCard.CellsByIndexes[model.CellIndex];
            var effectResult = await _minionsViewsFactory.CreateDaubEffectViewAsync(token);
            // If creation was cancelled, or the token was set while it ran, nothing is attached to
            // the cell; DisposeIfCompleted releases a view that did finish loading in that window.
            if (effectResult.IsCancelled || token.IsCancellationRequested)
            {
                effectResult.DisposeIfCompleted();
                return;
            }

            var effectView = effectResult.Result;
            // The effect is a child of the cell's button while the daub animation plays on it.
            cell.View.Button.AddChild(effectView);
            await _overCardView.ShowDaubActionAsync(effectView, model.CreatureId, cell, isFastMode, token);
            // Removal comes before the cancellation check, so the effect never stays on the cell,
            // whether the animation ended or was cut short.
            effectView.RemoveFromParent(ComponentRemoveMode.AndDisposeChildren);
            if (token.IsCancellationRequested)
            {
                return;
            }

            // This line is reached only when both the effect creation and the daub animation ran
            // without cancellation.
            cell.ForcePress(CellPressInitiator.Minions);
        }

        private async Task TeleportAsync(MinionsCreatureMoveModel model, bool isFastMode, CancellationToken token)
        {
            // A fresh creature view is loaded for each teleport entry. On cancellation it is
            // disposed if it finished loading, and no teleport is shown.
            var creatureResult = await _minionsViewsFactory.CreateCreatureViewAsync(token);
            if (creatureResult.IsCancelled || token.IsCancellationRequested)
            {
                creatureResult.DisposeIfCompleted();
                return;
            }

            // The new view is handed to the over-card view, and this method keeps no reference to
            // it afterwards.
            await _overCardView.ShowTeleportActionAsync(creatureResult.Result, model.CreatureId, model.SquareIndex, isFastMode, token);
        }
    }
}
