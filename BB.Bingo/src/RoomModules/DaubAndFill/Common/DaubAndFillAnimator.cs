/*
 * Plays the Daub and Fill animations for one bingo card and for the round's side bar. The progress
 * method flies one particle view from each listed cell to the action's own cell and then grows
 * that card's bar. The daub method waits for the bar's fly signal, then sends staggered views from
 * the action cell to each daubed cell and daubs any cell not yet validly daubed. Both card-bar
 * methods put their views in an over-room container and hide them if scrolling starts while the
 * card is visible. They remove those views and drop the scroll handler in a finally block.
 */
#region

using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using BB.Assets;
using BB.Bingo.Common.Sounds;
using BB.Bingo.Room.Common.Mods;
using BB.Bingo.RoomBasis.BingoCards.Card;
using BB.Bingo.RoomBasis.BingoCards.Card.Cell;
using BB.Bingo.RoomBasis.BingoCards.Common;
using BB.Bingo.RoomBasis.BingoCards.Common.Services;
using BB.Bingo.RoomModules.DaubAndFill.Common.Models;
using BB.Bingo.RoomModules.DaubAndFill.RoundFeatureBar;
using BB.Bingo.RoomModules.DaubAndFill.RoundFeatureBar.Views;
using BB.MonosyneExt.Actions;
using BB.MonosyneExt.Utils;
using BB.Utils;
using Core.Utils;
using Monosyne;
using Monosyne.Actions;
using Monosyne.Actions.Interval;
using Monosyne.Components;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;
using Monosyne.Utils;
using Parallel = Monosyne.Actions.Parallel;

#endregion

namespace BB.Bingo.RoomModules.DaubAndFill.Common
{
    internal class DaubAndFillAnimator : IDaubAndFillAnimator
    {
        private readonly IDaubAndFillViewsFactory      _viewsFactory;
        private readonly DaubAndFillConfig             _config;
        private readonly IBingoSoundPlayer             _soundPlayer;
        private readonly IScrollStatusService          _scrollStatusService;

        public DaubAndFillAnimator(IDaubAndFillViewsFactory viewsFactory,
                                   IDaubAndFillInfoProvider infoProvider,
                                   IFeatureModsSoundPlayerProvider modsSoundPlayerProvider,
                                   IScrollStatusService scrollStatusService)
        {
            _viewsFactory  = viewsFactory;
            _config        = infoProvider.Config;
            // The player is resolved once for the DaubAndFill modifier, so every sound in this
            // class goes through it.
            _soundPlayer   = modsSoundPlayerProvider.Provide(BingoModifiers.DaubAndFill);
            _scrollStatusService = scrollStatusService;
        }

        /// <summary>
        /// Throws InvalidOperationException from First if actionData.id or any entry of cellIndexes
        /// is not a cell index on this card.
        /// </summary>
        public async Task ShowCardBarProgressActionAsync(IDaubAndFillCardBarView barView, ContainerNode overRoomPlaceholder, IBingoCard bingoCard, DaubAndFillActionDataModel actionData, bool isBingo, CancellationToken token)
        {
            var cell = bingoCard.Cells.First(c => c.Index == actionData.id);
            var targetView = cell.View.Button;

            var actionsCount = actionData.cellIndexes.Length;
            var actionViews = new IDaubAndFillRoundActionView[actionsCount];

            var parallelActions = new List<AbstractAction>();

            var framePulse = bingoCard.View.FramePulse;
            
            // The handler is attached before the views are built, so a scroll that starts at any
            // point in the flow hides them; it reads actionViews, which the loop fills.
            _scrollStatusService.ScrollStatusChanged += OnScrollStatusChanged;
            
            for (var i = 0; i < actionsCount; ++i)
            {
                // isBingo selects the fast view variants, and each flight takes its view's default
                // action duration, so the speed follows the chosen variant.
                var actionView = isBingo ? _viewsFactory.CreateFastProgressActionView() : _viewsFactory.CreateProgressActionView();
                // The view stays hidden until hiddenSetAction runs at the start of its own
                // sequence.
                actionView.Content.Hidden = true;
                var actionDurationMs = actionView.GetDefaultAction().DurationInMilliseconds;

                var soundPlayedAction = new FuncAction(() => _soundPlayer.PlaySound("sound_fly_particles", false, false, true), true);
                // Visibility is decided when the sequence reaches this step, not when the loop
                // builds it, so it reflects the card and scroll state at flight start.
                var hiddenSetAction = new FuncAction(() => actionView.Content.Hidden = !bingoCard.View.Visible || _scrollStatusService.IsScrollRunning, true);

                var cellView = bingoCard.Cells.First(c => c.Index == actionData.cellIndexes[i]).View;

                actionViews[i] = actionView;
                overRoomPlaceholder.AddChild(actionView);

                // All sequences run in parallel, so every flight starts together. Each plays a
                // launch sound, sets visibility, moves from the source cell's button to the target
                // button, and then plays a hit sound.
                parallelActions.Add(new Sequence(soundPlayedAction, hiddenSetAction, new LinearMoveFromToObjectAction(actionView.Content, cellView.Button, targetView, actionDurationMs), new FuncAction(() => _soundPlayer.PlaySound("sound_item_hit", false, false, true), true)));
            }
            
            // This handler only ever hides views and never shows them again when scrolling stops.
            // It does nothing while the card is invisible.
            void OnScrollStatusChanged(bool isScrollRunning)
            {
                if (!isScrollRunning || !bingoCard.View.Visible)
                {
                    return;
                }
                
                actionViews.ForEach(f => f.Content.Hidden = true);
            }

            // The awaiter is subscribed before the flow starts, so a ProgressChanged raised during
            // ShowIncreaseAsync is not missed.
            var progressChangedTask = TaskUtils.FromEventSafe(a => barView.ProgressChanged += a, a => barView.ProgressChanged -= a, token);

            try
            {
            // The steps run in order: all flights, the increase display, the wait for
            // ProgressChanged, adding daubWeight, and then every view's complete action run in
            // parallel.
            await new Flow(token, "ShowCardBarProgressActionAsync")
                  .WithTask(() => new Parallel(parallelActions).StartActionAsync(framePulse, token))
                  .WithVoid(() => barView.ShowIncreaseAsync())
                  .WithTask(() => progressChangedTask)
                  .WithVoid(() => barView.AddProgress(actionData.daubWeight))
                  .WithTasks(() => actionViews.Select(s => s.GetCompleteAction().StartActionAsync(framePulse, token)))
                  .Run();
            }
            finally
            {
                // This unsubscribe runs whether Run completes normally, throws or is cancelled.
                _scrollStatusService.ScrollStatusChanged -= OnScrollStatusChanged;

                // On normal completion the views are removed after their complete actions have finished in the flow.
                actionViews.ForEach(a => a.RemoveFromParent());
            }
        }

        /// <summary>
        /// Throws InvalidOperationException if currentCardId, actionData.id or any daubed cell's
        /// cardId or squareId cannot be found.
        /// </summary>
        public async Task ShowCardBarDaubActionAsync(IDaubAndFillCardBarView barView, ContainerNode overRoomPlaceholder, int currentCardId, IReadOnlyList<IBingoCard> bingoCards, DaubAndFillActionDataModel actionData, Action<DaubAndFillCardBarCompletedEvent> dispatchAction, Color dauberColor, bool isBingo, CancellationToken token)
        {
            var bingoCard = bingoCards.First(c => c.Id == currentCardId);
            var framePulse = bingoCard.View.FramePulse;

            var buttonView = bingoCard.Cells.First(c => c.Index == actionData.id).View;
            var parallelActions = new List<AbstractAction>();

            // This is the stagger: view i waits i times IncrementFlyDaubActionDurationMs. For
            // example, a step of 100 with three cells gives delays of 0, 100 and 200 ms.
            var delayMs = 0;
            var count = actionData.daubedCells.Length;
            var actionViews = new IDaubAndFillRoundActionView[count];

            _scrollStatusService.ScrollStatusChanged += OnScrollStatusChanged;

            for (var i = 0; i < count; ++i)
            {
                var cell = actionData.daubedCells[i];
                
                var actionView = isBingo ? _viewsFactory.CreateFastDaubActionView() : _viewsFactory.CreateDaubActionView();
                // A target cell may sit on another card, so it is looked up among all cards by its
                // cardId.
                var currentCell = bingoCards.First(c => c.Id == cell.cardId).Cells.First(c => c.Index == cell.squareId);
                var currentCellView = currentCell.View;

                var actionDurationMs = actionView.GetIdleAction().DurationInMilliseconds;

                // calculate angle
                var firstWorldPosition = buttonView.WorldPosition;
                var secondWorldPosition = currentCellView.WorldPosition;
                // The result is converted from radians to degrees and offset by 90 before it is
                // applied as the view's rotation.
                var angle = Vector2D.Angle(ref firstWorldPosition, ref secondWorldPosition) * (180 / Math.PI) + 90;

                actionView.Content.TransformModel.Angle = (float)angle;
                // The view is shown at once, but GetCardBarDaubFlyAction may hide it again when
                // the sequence is built.
                actionView.Content.Hidden = false;
                
                actionViews[i] = actionView;
                overRoomPlaceholder.AddChild(actionView);

                // Each sequence waits for its delay, flies, plays a sound, and then runs the
                // complete animation alongside the daub. Unlike the progress method, the hidden
                // flag here is computed while the loop runs.
                parallelActions.Add(new Sequence(
                                        new EmptyIntervalAction(delayMs),
                                        GetCardBarDaubFlyAction(
                                            currentCell,
                                            actionView,
                                            buttonView.Button,
                                            currentCellView.Button,
                                            !bingoCard.View.Visible || _scrollStatusService.IsScrollRunning,
                                            actionDurationMs),
                                        new FuncAction(() => _soundPlayer.PlaySound("sound_fly_particles2", false, false, true), true),
                                        new Parallel(
                                            actionView.GetCompleteAction(),
                                            new FuncAction(() => ProcessDaub(currentCell), true))));

                delayMs += _config.IncrementFlyDaubActionDurationMs;
            }

            // The awaiter is subscribed before ShowCompleteAsync runs, so a FlyStarted raised
            // during it is still caught.
            var flyStartedTask = TaskUtils.FromEventSafe(a => barView.FlyStarted += a, a => barView.FlyStarted -= a, token);

            try
            {
            // The completed event is dispatched only after every staggered flight finishes, and
            // the color and trace are applied after that.
            await new Flow(token, "ShowCardBarDaubActionAsync")
                  .WithVoid(() => _soundPlayer.PlaySound("sound_item_complete", false, false, true))
                  .WithVoid(() => barView.ShowCompleteAsync())
                  .WithTask(() => flyStartedTask)
                  .WithTask(() => new Parallel(parallelActions).StartActionAsync(framePulse, token))
                  .WithVoid(() => dispatchAction.Invoke(new DaubAndFillCardBarCompletedEvent(barView, bingoCard, actionData.id)))
                  .WithVoid(() => barView.SetBackgroundColor(dauberColor))
                  .WithVoid(() => barView.ShowTrace())
                  .Run();
            }
            finally
            {
                _scrollStatusService.ScrollStatusChanged -= OnScrollStatusChanged;

                actionViews.ForEach(a => a.RemoveFromParent());
            }
            
            return;

            // This follows the same rule as the progress method: it only hides, and only while the
            // card is visible.
            void OnScrollStatusChanged(bool isScrollRunning)
            {
                if (!isScrollRunning || !bingoCard.View.Visible)
                {
                    return;
                }

                actionViews.ForEach(f => f.Content.Hidden = true);
            }
        }

        /// <summary>
        /// Returns the flow's Run task directly. completedCardBarsCount is the value the progress
        /// bar animates to over fillDurationMs.
        /// </summary>
        public Task ShowUpdateSideBarAsync(IDaubAndFillRoundSideBarView barView, IFramePulse framePulse, int completedCardBarsCount, int fillDurationMs, bool isBarCompleted, CancellationToken token)
        {
            var flow = new Flow(token, "ShowUpdateSideBarAsync")
                       .WithVoid(() => _soundPlayer.PlaySound("sound_meter_progress", false, false, true))
                       .WithTask(() => new AnimateProgressBarValueAction(barView.ProgressBarNode, completedCardBarsCount, fillDurationMs, MathHelper.LinearFloatInterpolationDelegate).StartActionAsync(framePulse, token));

            // The form change is appended only for a completed bar, after the fill has finished.
            if (isBarCompleted)
            {
                flow.WithVoid(() => _soundPlayer.PlaySound("sound_meter_transition", false, false, false))
                    .WithTask(barView.ChangeFormBarAsync);
            }

            return flow.Run();
        }

        /// <summary>
        /// For a cell that is already validly daubed, this returns a zero-length action, so no
        /// flight happens. Otherwise it applies the hidden flag and moves the view from the action
        /// cell to the target while the idle animation plays.
        /// </summary>
        private static AbstractAction GetCardBarDaubFlyAction(ICardCell cell, IDaubAndFillRoundActionView actionView, AbstractNode from, AbstractNode to, bool isActionViewHidden, float durationMs)
        {
            if (cell.IsValidDaubed)
            {
                return new EmptyIntervalAction(0);
            }

            actionView.Content.Hidden = isActionViewHidden;

            return new Parallel(actionView.GetIdleAction(),
                                new LinearMoveFromToObjectAction(actionView.Content, from, to, durationMs));
        }

        /// <summary>
        /// The guard leaves validly daubed cells untouched, so repeated calls for the same cell
        /// have no further effect.
        /// </summary>
        private static void ProcessDaub(ICardCell cell)
        {
            if (cell.IsValidDaubed)
            {
                return;
            }

            // The daub state and IsOccurred are set before ForcePress, so the forced press runs on
            // a cell that is already marked.
            cell.SetDaubState(false, true);
            cell.IsOccurred = true;
            cell.ForcePress(CellPressInitiator.DaubAndFill);
        }
    }
}
