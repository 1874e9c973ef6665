/*
 * Plays the removal of progressive overlay symbols: each overlay cell sends one or more progress
 * items flying to a quest's fly target, and the cell then plays its disappear animation while its
 * overlay is removed. ExecuteAsync gets the overlay cells from the points calculator, then, for
 * each quest whose view is found, gathers tasks from GetFlyItemsActionsAsync and waits for all of
 * them. Each item's fly is a timed sequence appended to the injected action builder, built once
 * per item and started on the apparatus pulse. When everything finishes without cancellation, all
 * reel animations are aborted.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using BB.Assets;
using BB.MonosyneExt.Utils;
using BB.Slots.Common.Data;
using BB.Slots.Common.Flow.Graph;
using BB.Slots.Common.Flow.Modules.Common.Nodes;
using BB.Slots.Common.Flow.Modules.PersonalProgressive.Common.Views;
using BB.Slots.Common.Flow.Modules.PersonalProgressive.Overlay.Data;
using BB.Slots.Common.Flow.Modules.PersonalProgressive.Overlay.Service;
using BB.Slots.Common.Flow.Modules.PersonalProgressive.Unified.Data;
using BB.Slots.Common.Flow.Modules.PersonalProgressive.Unified.Services;
using BB.Slots.Common.Flow.Modules.PersonalProgressive.Unified.Views;
using BB.Slots.Common.Networking.Services;
using BB.Slots.Common.Reels;
using BB.Slots.Common.Reels.Units;
using BB.Slots.Common.Sounds;
using BB.Slots.Common.Views;
using BB.Utils;
using Core;
using Core.Utils;
using Monosyne;
using Monosyne.Actions.Interval;
using Monosyne.Scene.V3;

namespace BB.Slots.Common.Flow.Modules.PersonalProgressive.Overlay.Nodes
{
    internal class ProgressiveOverlayRemoveNode : IFlowNode<EmptyNodeResult>
    {
        private readonly IProgressiveOverlayTransformPointsCalculator _transformPointsCalculator;
        private readonly ISlotScenesProvider _slotScenesProvider;
        private readonly IMachineSoundModel _machineSoundModel;
        private readonly ISequenceIntervalActionBuilder _actionBuilder;
        private readonly IUnifiedProgressiveProvider _progressiveProvider;
        private readonly ISlotViewsFactory _slotViewsFactory;

        /// <summary>
        /// Unlike the apply node, this binds an instance method, so the injected services are
        /// available; gating uses the same presence predicate.
        /// </summary>
        public static readonly FlowTaskSource<ProgressiveOverlayRemoveNode, EmptyNodeResult> TaskSource =
            FlowTaskSource<ProgressiveOverlayRemoveNode, EmptyNodeResult>.WithTask<GetNewDataNode, NewDataResult>(
                (s, a, p, t) => s.ExecuteAsync(a, p, t), PersonalProgressivePresentPredicate);

        public ProgressiveOverlayRemoveNode(IProgressiveOverlayTransformPointsCalculator transformPointsCalculator, ISlotScenesProvider slotScenesProvider, IMachineSoundModel machineSoundModel, ISequenceIntervalActionBuilder actionBuilder, IUnifiedProgressiveProvider progressiveProvider, ISlotViewsFactory slotViewsFactory)
        {
            _transformPointsCalculator = transformPointsCalculator;
            _slotScenesProvider = slotScenesProvider;
            _machineSoundModel = machineSoundModel;
            _actionBuilder = actionBuilder;
            _progressiveProvider = progressiveProvider;
            _slotViewsFactory = slotViewsFactory;
        }

        private async Task<EmptyNodeResult> ExecuteAsync(IApparatus apparatus, NewDataResult data, CancellationToken token)
        {
            var overlayData = data.Data.GetFirstOfType<ProgressiveOverlayData>();
            var progressiveData = data.Data.GetFirstOfType<UnifiedProgressiveData>();
            if (overlayData.HasOverlay)
            {
                // Positions come back as (reel, row) points; their count may differ from
                // OverlaySymbolsCount, which only logs a warning.
                var transfromSymbols = _transformPointsCalculator.CalculatePointsToTransform(apparatus, overlayData);

                if (!progressiveData.Quests.IsNullOrEmpty())
                {
                    var flyActions = new List<Task>(progressiveData.Quests.Length);
                    // Quests are handled one after another: each call finishes creating its item
                    // views before the next quest begins, while the sequences it returns are
                    // already running; Task.WhenAll then waits for every fly and removal from all
                    // quests.
                    foreach (var questData in progressiveData.Quests)
                    {
                        if (_progressiveProvider.Progressive.TryGetQuest<IUnifiedProgressiveQuestView>(questData.Tag,out var view))
                        {
                            flyActions.AddRange(await GetFlyItemsActionsAsync(apparatus, overlayData, view, progressiveData.Level, token, transfromSymbols));
                        }
                    }

                    await Task.WhenAll(flyActions.ToArray());
                }

                // On cancellation the animations are left as they are and the token-state result
                // is returned.
                if (token.IsCancellationRequested)
                {
                    return EmptyNodeResult.FromTokenState(token);
                }

                // Reached only after every fly and overlay removal has completed, stopping any
                // animation still playing on the reels.
                apparatus.GetAnimationUnit().AbortAllAnimations();
            }

            return EmptyNodeResult.FromTokenState(token);
        }

        private static bool PersonalProgressivePresentPredicate(NewDataResult newData)
        {
            return newData.Data.IsPresent<ProgressiveOverlayData>();
        }
        private async Task<List<Task>> GetFlyItemsActionsAsync(IApparatus apparatus, ProgressiveOverlayData overlayData,
            IUnifiedProgressiveWidgetsProvider questView, int level, CancellationToken stopToken, IReadOnlyList<Point> transfromSymbols)
        {
            var actions = new List<Task>();
            // A quest view without a fly target contributes no actions.
            var hasDestination = questView.TryGetWidget<IUnifiedProgressiveFlyTargetView>(out var flyTargetView);

            if (!hasDestination)
                return actions;

            // The destination is converted into the machine container's local space, the same
            // space each start position is converted into below.
            var destination = _slotScenesProvider.Layout.MachineContainer.CalculateWorldToLocal(flyTargetView.Target
                .TransformModel.WorldTransform.Position);
            // Grows by 10 ms per overlay cell to stagger them: the first cell starts at 0, the
            // second at 10, the third at 20.
            var delayBetweenCells = 0;
            var symbolUnit = apparatus.GetSymbolsUnit();
            var animationUnit = apparatus.GetAnimationUnit();

            foreach (var symbolPos in transfromSymbols)
            {
                // With MultipleItems one item flies per unit of the absolute CoinValue, e.g.
                // CoinValue -3 gives 3 items; otherwise exactly one. With MultipleItems and
                // CoinValue 0 the inner loop never runs, so this cell gets no fly and no removal
                // task.
                var coinsNumber = apparatus.Model.Info.ClientBehavior.PersonalProgressiveSettings.MultipleItems
                    ? Math.Abs(overlayData.CoinValue)
                    : 1;
                for (var i = 0; i < coinsNumber; i++)
                {
                    // The setting is in seconds, turned into milliseconds and multiplied by the
                    // item index: with 0.2 s, items 0, 1 and 2 wait 0, 200 and 400 ms.
                    var coinDelay = (int)Math.Round(i *
                                                    apparatus.Model.Info.ClientBehavior.PersonalProgressiveSettings
                                                        .DelayBetweenFlyRewards * 1000f);
                    var isFirstItem = i == 0;
                    var isLastItem = (i + 1) == coinsNumber;

                    if (hasDestination)
                    {
                        // A cancelled creation skips the rest of this iteration: no sequence is
                        // built and, for the last item, the cell's overlay removal is not
                        // scheduled.
                        var viewResult = await CreateViewAsync<IProgressItemView>(stopToken);
                        if (viewResult.IsCancelled)
                            continue;

                        var item = viewResult.Result;
                        item.SetLevel(level);
                        var startPosition = symbolUnit.GetSymbolPosition(symbolPos.X, symbolPos.Y);
                        startPosition = _slotScenesProvider.Layout.MachineContainer.CalculateWorldToLocal(startPosition);

                        // Each item of a cell is drawn one order above the previous one, so later
                        // items appear on top.
                        _slotScenesProvider.Layout.MachineContainer.AddChildWithDrawOrder((IContentView)item, item.Content.DrawOrder + i);

                        // The last item waits for the cell's disappear animation duration and the
                        // cell stagger, appears at the start cell, waits its own delay, flies, and
                        // then triggers the target's hit animation. When an item is both first and
                        // last, the first-coin sound is appended below.
                        if (isLastItem)
                        {
                            var lastSymbolMoveDelay = (int)animationUnit.GetAnimationDuration(symbolPos,
                                apparatus.AnimationNaming.GetDisappearAnimationName());
                            _actionBuilder
                                .AddEmptyIntervalAction(lastSymbolMoveDelay)
                                .AddEmptyIntervalAction(delayBetweenCells)
                                .AddFuncIntervalAction(() =>
                                {
                                    item.Content.TransformModel.Position = startPosition;
                                    item.ShowStatic();
                                })
                                .AddEmptyIntervalAction(coinDelay)
                                .AddProgressiveFlyItemAction(item, startPosition, destination)
                                .AddFuncIntervalAction(() =>
                                {
                                    flyTargetView.AnimateHit();
                                });
                        }
                        else if (isFirstItem)
                        {
                            // The first of several items flies after its delay and then plays the
                            // first-coin sound.
                            _actionBuilder
                                .AddEmptyIntervalAction(coinDelay + delayBetweenCells)
                                .AddProgressiveFlyItemAction(item, startPosition, destination)
                                .AddFuncIntervalAction(() =>
                                {
                                    _machineSoundModel.GetCustomSound("personal_progressive_first_coin_drop").Play(true);
                                });
                        }
                        else
                        {
                            _actionBuilder
                                .AddEmptyIntervalAction(coinDelay + delayBetweenCells)
                                .AddProgressiveFlyItemAction(item, startPosition, destination);
                        }

                        if (isFirstItem && isLastItem)
                        {
                            _actionBuilder.AddFuncIntervalAction(() =>
                            {
                                _machineSoundModel.GetCustomSound("personal_progressive_first_coin_drop").Play(true);
                            });
                        }

                        // Every item's sequence ends with the progress sound, after any hit or
                        // first-coin step.
                        _actionBuilder.AddFuncIntervalAction(() =>
                        {
                            _machineSoundModel.GetCustomSound("progress_advance").Play(true);
                        });
                    }

                    // Only the last item schedules the overlay removal, delayed by its coin delay
                    // plus the cell stagger, e.g. the third item of the second cell waits 400 + 10
                    // ms; it runs alongside the fly sequence.
                    if (isLastItem)
                    {
                        actions.Add(PlaySwitchSymbolsAnimationsAsync(apparatus, symbolPos, coinDelay + delayBetweenCells,
                            stopToken));
                    }

                    // Build is called once per item, after that item's steps were appended, and
                    // the sequence starts at once on the apparatus pulse with the stop token.
                    var expireLabelInfoAction = _actionBuilder.Build();
                    actions.Add(expireLabelInfoAction.StartActionAsync(apparatus.Pulse, stopToken));
                }

                delayBetweenCells += 10;
            }

            return actions;
        }

        /// <summary>
        /// Waits the given delay on the apparatus pulse, then removes the overlay at this single
        /// cell, passing the disappear and default animation names.
        /// </summary>
        private async Task PlaySwitchSymbolsAnimationsAsync(IApparatus apparatus, Point position, int delay,
            CancellationToken stopToken)
        {
            await GameTimer.Wait(delay, apparatus.Pulse, stopToken);
            await apparatus.GetSymbolsUnit().RemoveOverlaySymbolsByPositionsAsync(new[] { position },
                new OverlaySymbolTransformData(apparatus.AnimationNaming.GetDisappearAnimationName(),
                    apparatus.AnimationNaming.GetDefaultAnimationName(), true), stopToken);
        }

        /// <summary>
        /// Creates the view on a background thread; if creation completed but the token was
        /// cancelled meanwhile, the view is disposed and a new empty result is returned, so it is
        /// never added to the scene.
        /// </summary>
        private async Task<OperationResult<TView>> CreateViewAsync<TView>(CancellationToken stopToken) where TView : IContentView
        {
            var viewCreateResult = await AsyncOps.TryOnBackgroundThread(CreateView<TView>, stopToken);
            if (viewCreateResult.IsCompleted && stopToken.IsCancellationRequested)
            {
                viewCreateResult.Result.Dispose();
                return new OperationResult<TView>();
            }

            return viewCreateResult;
        }

        private TView CreateView<TView>() where TView : IContentView
        {
            return _slotViewsFactory.CreateAndInitialize<TView>();
        }
    }
}
