/*
 * Runs after new data arrives and, when that data carries both a spin result and version 1
 * progress, moves overlay progress symbols off the reels into the progress view before setting its
 * final value. It finds where the progress symbol sits on the reels named by the overlay info. For
 * each position, after a short staggered wait, it starts a flying item toward the view's target,
 * the target reaction and the symbol's removal in parallel. When all finish it animates the value,
 * clears the items and plays one blink per counted symbol, building views on a background thread
 * and dropping them if the token is cancelled.
 */
using Monosyne;
using Monosyne.Actions;
using Monosyne.Actions.Interval;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;
using Monosyne.Utils;
using Monosyne.Components;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Core;
using Core.Utils;
using XLog;
using BB.Assets;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using BB.Slots.Common.Data;
using BB.Slots.Common.Flow.Graph;
using BB.Slots.Common.Flow.Modules.Common.Data;
using BB.Slots.Common.Flow.Modules.Common.Nodes;
using BB.Slots.Common.Flow.Modules.PersonalProgressive.Common.Views;
using BB.Slots.Common.Flow.Modules.PersonalProgressive.V1.Data;
using BB.Slots.Common.Flow.Modules.Spin.Data;
using BB.Slots.Common.Reels;
using BB.Slots.Common.Reels.Units;
using BB.Slots.Common.Sounds;
using BB.Slots.Common.Views;

namespace BB.Slots.Common.Flow.Modules.PersonalProgressive.V1.Nodes
{
    /// <summary>
    /// Персональное прогрессивное ядро версии 1.
    /// Узел обработки удаления символов с полей.
	/// </summary>
	internal class PersonalProgressiveV1RemoveNode : IFlowNode<EmptyNodeResult>
	{

        /// <summary>
        /// Pause on the apparatus pulse between starting successive symbols.
        /// </summary>
        private const int AdvanceInterval = 100;
        /// <summary>
        /// Upper bound on how long each blink holds up the blink loop.
        /// </summary>
        private const int BlinkInterval = 200;
        /// <summary>
        /// Runs ExecuteAsync with the result of GetNewDataNode, and only when
        /// PersonalProgressivePresentPredicate accepts that result.
        /// </summary>
        public static readonly FlowTaskSource<PersonalProgressiveV1RemoveNode, EmptyNodeResult> TaskSource =
            FlowTaskSource<PersonalProgressiveV1RemoveNode, EmptyNodeResult>.WithTask<GetNewDataNode, NewDataResult>(
                (s, a, p, t) => s.ExecuteAsync(a, p, t),
                PersonalProgressivePresentPredicate);

        private static readonly Logger Log = LogManager.Default.GetLogger("PersonalProgressiveV1RemoveNode");

        private readonly ISlotViewsFactory _slotSceneFactory;
        private readonly IMachineSoundModel _machineSoundModel;
        private readonly ISlotScenesProvider _slotScenesProvider;

        public PersonalProgressiveV1RemoveNode(
            ISlotViewsFactory slotSceneFactory,
            IMachineSoundModel machineSoundModel,
            ISlotScenesProvider slotScenesProvider)
        {
            _slotSceneFactory = slotSceneFactory;
            _machineSoundModel = machineSoundModel;
            _slotScenesProvider = slotScenesProvider;
        }

        private async Task<EmptyNodeResult> ExecuteAsync(IApparatus apparatus, NewDataResult newData, CancellationToken token)
        {
            PersonalProgressiveV1Data progressData = newData.Data.GetFirstOfType<PersonalProgressiveV1Data>();
            IPersonalProgressiveView progressive = apparatus.BackGroup.PersonalProgressiveView;

            // Without overlay symbols the removal animations are skipped and only the final value
            // is set.
            if (progressData.OverlaySymbolsCount > 0)
            {
                await RemoveOverlaySymbolsAsync(progressive, progressData, apparatus, token);
            }

            // Also runs after the removal has returned early on cancellation, so the view ends on
            // the values from the data.
            progressive.SetProgressValue(progressData.CurrentValue, progressData.Goal);
            return EmptyNodeResult.FromTokenState(token);
        }

        private async Task RemoveOverlaySymbolsAsync(
            IPersonalProgressiveView progressive,
            PersonalProgressiveV1Data progressData,
            IApparatus apparatus,
            CancellationToken token)
        {
            OverlayInfo[] overlayInfo = progressData.OverlayInfo;
            List<Point> selectedSymbols = new List<Point>();
            // Strips are read once; every selected position indexes into them by reel and row.
            List<List<ReelSymbol>> actualStrips = apparatus.GetReelsUnit().GetActualStrips();

            // собираем перечень символов для удаления из оверлея
            int symbolsCount = progressData.OverlaySymbolsCount;
            // currentSymbolsCount counts every match, but only the first symbolsCount are
            // selected; e.g. with symbolsCount 3 and five matches, three positions are kept and
            // the count reaches 5.
            int currentSymbolsCount = 0;
            foreach (OverlayInfo overlay in overlayInfo)
            {
                // Each overlay names a cell group; its reel index picks the strip and becomes the
                // X of each position, with the row index as Y.
                int reelIndex = apparatus.GetReelsUnit().GetReelIndexByCellGroupId(overlay.CellGroupId);
                List<ReelSymbol> strip = actualStrips[reelIndex];
                for (int i = 0; i < strip.Count; ++i)
                {
                    if (strip[i].ActiveId == progressData.SymbolId)
                    {
                        if (++currentSymbolsCount <= symbolsCount)
                        {
                            selectedSymbols.Add(new Point(reelIndex, i));
                        }
                    }
                }
            }

            // A mismatch is only logged; removal goes on with the selected positions, while the
            // blink loop below uses the counted number.
            if (currentSymbolsCount != symbolsCount)
            {
                Log.Warn($"Progress symbols desync: expected {symbolsCount}, got {currentSymbolsCount}");
            }

            // грузим анимацию полёта символа
            Log.Info($"{selectedSymbols.Count} progressive symbols positions [reel, row]: {string.Join("", selectedSymbols.Select(s => $"\n--->[{s.X}, {s.Y}]"))}");

            List<IProgressItemView> items = new List<IProgressItemView>();
            // When the view has no target, no flying items are made, and each symbol only gets its
            // removal and the target reaction.
            bool hasDestination = progressive.TryGetTargetPosition(out Monosyne.Vector2D destination);
            List<Task> awaitTasks = new List<Task>();
            List<AbstractIntervalAction> actions = new List<AbstractIntervalAction>();

            // Converted once into machine container space, where the items are added; the value is
            // used only when hasDestination is true.
            destination = _slotScenesProvider.Layout.MachineContainer.CalculateWorldToLocal(destination);
            foreach (Point symbol in selectedSymbols)
            {
                // Empty placeholder, so the sequence below has the same shape with or without a
                // flight.
                AbstractIntervalAction moveAction = new EmptyIntervalAction();

                if (hasDestination)
                {
                    // When creation reports cancellation, the rest of this iteration, including
                    // this symbol's removal, is skipped.
                    var itemResult = await CreateViewAsync<IProgressItemView>(token);
                    if (itemResult.IsCancelled)
                    {
                        continue;
                    }
                    IProgressItemView item = itemResult.Result;

                    _slotScenesProvider.Layout.MachineContainer.AddChild(item);
                    var position = apparatus.GetSymbolsUnit().GetSymbolPosition(symbol.X, symbol.Y);
                    // Tracked right after joining the container, so every later exit path removes
                    // it.
                    items.Add(item);
                    position = _slotScenesProvider.Layout.MachineContainer.CalculateWorldToLocal(position);
                    // The flight first starts the item's own animation and the fly sound, then
                    // moves it from the symbol's position to the target over the item's
                    // AnimDuration.
                    moveAction = new SequenceInterval(
                        new FuncIntervalAction(() =>
                        {
                            item.Animate();
                            _machineSoundModel.GetCustomSound("progress_fly").Play();
                        }),
                        item.Content.GetMoveAction(position, destination, item.AnimDuration));
                }

                // Staggers successive symbols; sequences started in earlier iterations keep
                // running, so flights overlap. On cancellation the items made so far are removed.
                await GameTimer.Wait(AdvanceInterval, apparatus.Pulse, token);
                if (token.IsCancellationRequested)
                {
                    RemoveItems(items);
                    return;
                }

                // анимация и исчезновение символа
                SequenceInterval actionsHolder = new SequenceInterval(
                    moveAction,
                    new FuncIntervalAction(() =>
                    {
                        progressive.AnimateTarget();
                        _machineSoundModel.GetSoundFromPool("progress_advance").Play();
                    }));
                // Kept so that each sequence can be ended once all tasks are done.
                actions.Add(actionsHolder);
                // The sequence and the symbol's removal start together and are not awaited here;
                // their combined task is collected for the wait after the loop.
                Task animateAction = actionsHolder.StartActionAsync(apparatus.Pulse, token);
                Task removeSymbolTask = apparatus.GetSymbolsUnit().RemoveOverlaySymbolsByPositionsAsync(
                    new[]
                    {
                        symbol
                    },
                    new OverlaySymbolTransformData(apparatus.AnimationNaming.GetAnimationName(true), apparatus.AnimationNaming.GetDefaultAnimationName(), true),
                    token);

                awaitTasks.Add(Task.WhenAll(animateAction, removeSymbolTask));
            }

            // Waits for every flight and removal; a cancelled token then leads to item cleanup and
            // an early return, skipping the value animation and the blinks.
            await Task.WhenAll(Task.WhenAll(awaitTasks));
            if (token.IsCancellationRequested)
            {
                RemoveItems(items);
                return;
            }

            // Each sequence is ended explicitly after its task has completed.
            foreach (AbstractIntervalAction abstractIntervalAction in actions)
            {
                abstractIntervalAction.End();
            }

            // Not awaited, so the bar animates while the items are cleared and the blinks play.
            progressive.AnimateProgressValueAsync(symbolsCount, progressData.CurrentValue, progressData.Goal, "{0}");
            apparatus.GetAnimationUnit().AbortAllAnimations();

            // Flying items are detached and disposed only after every flight has completed.
            RemoveItems(items);

            // Blinks are optional; when a placeholder exists, one is played per counted symbol,
            // one after another.
            if (progressive.TryGetBlinkPlaceholder(out ContainerNode placeholder))
            {
                for (int i = 0; i < currentSymbolsCount; ++i)
                {
                    var blinkResult = await CreateViewAsync<IProgressBlinkView>(token);
                    if (blinkResult.IsCancelled)
                    {
                        return;
                    }
                    IProgressBlinkView blink = blinkResult.Result;

                    using (blink)
                    {
                        placeholder.AddChild(blink);
                        // Each blink waits for its animation or BlinkInterval, whichever ends
                        // first, so a slow animation holds the loop no longer than that interval.
                        await Task.WhenAny(
                            blink.AnimateAsync(),
                            GameTimer.Wait(BlinkInterval, apparatus.Pulse, token));
                        // On cancellation the loop ends; the using block still disposes the
                        // current blink.
                        if (token.IsCancellationRequested)
                        {
                            break;
                        }

                        placeholder.RemoveChild(blink.Content, ComponentRemoveMode.RemoveNode);
                    }
                }
            }
        }

        /// <summary>
        /// Builds a view on a background thread through CreateAndInitializeView. If creation
        /// completes but the token was cancelled meanwhile, the view is disposed and an empty
        /// result is returned, so no caller attaches a view for a cancelled flow.
        /// </summary>
        private async Task<OperationResult<TView>> CreateViewAsync<TView>(CancellationToken stopToken)
            where TView : IContentView
        {
            var viewResult = await AsyncOps.TryOnBackgroundThread(CreateAndInitializeView<TView>, stopToken);
            if (viewResult.IsCompleted && stopToken.IsCancellationRequested)
            {
                viewResult.Result.Dispose();
                return new OperationResult<TView>();
            }

            return viewResult;
        }

        /// <summary>
        /// Detaches each item's content with its children from the machine container, then disposes
        /// the item.
        /// </summary>
        private void RemoveItems(List<IProgressItemView> items)
        {
            foreach (IProgressItemView item in items)
            {
                _slotScenesProvider.Layout.MachineContainer.RemoveChild(
                    item.Content,
                    ComponentRemoveMode.RemoveWithChildren);
                item.DisposeIfNotNull();
            }
        }

        /// <summary>
        /// Gate for TaskSource: both data types must be present, which lets ExecuteAsync take the
        /// first V1 data without a check.
        /// </summary>
        private static bool PersonalProgressivePresentPredicate(NewDataResult newData)
        {
            return newData.Data.IsPresent<SpinResultData>() && newData.Data.IsPresent<PersonalProgressiveV1Data>();
        }

        /// <summary>
        /// Passed to the background thread by CreateViewAsync; it only forwards to the views
        /// factory.
        /// </summary>
        private TView CreateAndInitializeView<TView>() where TView : IContentView =>
            _slotSceneFactory.CreateAndInitialize<TView>();
    }
}
