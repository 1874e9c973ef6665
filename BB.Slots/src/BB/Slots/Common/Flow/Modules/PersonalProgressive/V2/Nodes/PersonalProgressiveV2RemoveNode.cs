/*
 * Plays the personal progressive collection after a spin. It finds the grid cells of progress
 * symbols and creates one or more fly item views per cell, each off the main thread. For every
 * item it builds a timed action chain that staggers items by symbol and by item, and it schedules
 * overlay removal on each symbol. When every chain has finished it stops the reel animations and
 * animates the meter together with a blink. It then sets the final meter value, unless the level
 * changed, and presents any won jackpot. A cancelled token skips the steps that follow and
 * disposes views created too late.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using BB.Assets;
using BB.MonosyneExt.Utils;
using BB.Slots.Common.Data;
using BB.Slots.Common.Data.Betting;
using BB.Slots.Common.Flow.Graph;
using BB.Slots.Common.Flow.Modules.Common.Data;
using BB.Slots.Common.Flow.Modules.Common.Nodes;
using BB.Slots.Common.Flow.Modules.PersonalProgressive.Common.Views;
using BB.Slots.Common.Flow.Modules.PersonalProgressive.V2.Data;
using BB.Slots.Common.Flow.Modules.PersonalProgressive.V2.Services;
using BB.Slots.Common.Flow.Modules.Spin.Data;
using BB.Slots.Common.Networking.Models.Machine;
using BB.Slots.Common.Networking.Services;
using BB.Slots.Common.Reels;
using BB.Slots.Common.Reels.Units;
using BB.Slots.Common.Sounds;
using BB.Slots.Common.Views;
using BB.Utils;
using Core;
using Core.Utils;
using Monosyne.Actions.Interval;
using Monosyne.Components;
using Monosyne.Scene.V3;
using XLog;
using GameTimer = Monosyne.GameTimer;
using Point = Monosyne.Point;

namespace BB.Slots.Common.Flow.Modules.PersonalProgressive.V2.Nodes
{
    internal class PersonalProgressiveV2RemoveNode : IFlowNode<EmptyNodeResult>
    {
        /// <summary>
        /// Extra start delay added per symbol: the first symbol's items start at 0 ms, the second's
        /// at 100 ms, the third's at 200 ms.
        /// </summary>
        private const int AdvanceInterval = 100; // ms
        /// <summary>
        /// Upper bound on the blink: the wait ends when the blink animation or this timer finishes,
        /// whichever comes first.
        /// </summary>
        private const int BlinkInterval = 200; // ms
        private readonly ISlotViewsFactory _slotSceneFactory;
        private readonly IBettingManager _bettingManager;
        private readonly IPersonalProgressiveV2DataRepository _dataRepository;
        private readonly IPersonalProgressiveV2OverlayAnimationStrategy _overlayAnimationStrategy;
        private readonly IMachineSoundModel _machineSoundModel;
        private readonly ISlotScenesProvider _slotScenesProvider;
        private readonly IProgressiveJackpotWinHandler _jackpotWinHandler;
        private readonly ISequenceIntervalActionBuilder _actionBuilder;
        private readonly ISymbolsProvider _symbolsProvider;
        private static readonly Logger Log = LogManager.Default.GetLogger(nameof(PersonalProgressiveV2RemoveNode));

        /// <summary>
        /// The predicate has no bonus spin exclusion, so this node also runs on bonus spins.
        /// </summary>
        public static readonly FlowTaskSource<PersonalProgressiveV2RemoveNode, EmptyNodeResult> TaskSource =
            FlowTaskSource<PersonalProgressiveV2RemoveNode, EmptyNodeResult>.WithTask<GetNewDataNode,NewDataResult>((s, a, p, t) => s.ExecuteAsync(a, p, t),
             PersonalProgressivePresentPredicate);

        public PersonalProgressiveV2RemoveNode(ISlotViewsFactory slotSceneFactory, IBettingManager bettingManager, 
            IPersonalProgressiveV2DataRepository dataRepository, IPersonalProgressiveV2OverlayAnimationStrategy overlayAnimationStrategy, 
            IMachineSoundModel machineSoundModel, IProgressiveJackpotWinHandler jackpotWinHandler, ISlotScenesProvider slotScenesProvider,
            ISequenceIntervalActionBuilder actionBuilder, ISymbolsProvider symbolsProvider)
        {
            _slotSceneFactory = slotSceneFactory;
            _bettingManager = bettingManager;
            _dataRepository = dataRepository;
            _overlayAnimationStrategy = overlayAnimationStrategy;
            _machineSoundModel = machineSoundModel;
            _slotScenesProvider = slotScenesProvider;
            _jackpotWinHandler = jackpotWinHandler;
            _actionBuilder = actionBuilder;
            _symbolsProvider = symbolsProvider;
        }

        private async Task<EmptyNodeResult> ExecuteAsync(IApparatus apparatus, NewDataResult newData, CancellationToken token)
        {
            var progressive = apparatus.BackGroup.PersonalProgressiveView;
            var progressData = newData.Data.GetFirstOfType<PersonalProgressiveV2Data>();
            var valuePattern = apparatus.Model.Info.ClientBehavior.PersonalProgressiveSettings.ValuePattern;

            // With no overlay symbols the fly and fill animations are skipped, but the final value
            // and jackpot are still handled below.
            if (progressData.OverlaySymbolsCount > 0)
            {
                // On a level change the items show the previous level and the meter receives the
                // previous goal as both value and goal; e.g. previous Level 3, Goal 50 gives items
                // at level 3 and the values 50 and 50.
                if (_dataRepository.IsProgressiveLevelChanged)
                {
                    var previousData = _dataRepository.GetPreviousProgress(apparatus.Id, _bettingManager.ActiveBet.Index);

                    await PlayPersonalProgressFillAnimationAsync(apparatus, progressive, progressData, previousData.Level,
                        previousData.Goal, previousData.Goal, valuePattern, token);
                }
                else
                    await PlayPersonalProgressFillAnimationAsync(apparatus, progressive, progressData, progressData.Level,
                        progressData.CurrentValue, progressData.Goal, valuePattern, token);
            }

            if (!token.IsCancellationRequested)
            {
                // On a level change the value is not set here; the level update node writes the
                // new progress after its upgrade presentation.
                if (!_dataRepository.IsProgressiveLevelChanged)
                    progressive.SetProgressValue(progressData.CurrentValue, progressData.Goal, valuePattern);
                
                if (progressData.WinningJackpot != null)
                {
                    // The jackpot is shown first and the handler is awaited afterwards, so the two
                    // never overlap.
                    await progressive.ShowWinningJackpotAsync(progressData.WinningJackpot.Index);
                    await _jackpotWinHandler.HandleAsync(progressData.WinningJackpot.Amount, progressData.WinningJackpot.SharingData);
                }
            }

            return EmptyNodeResult.FromTokenState(token);
        }

        /// <summary>
        /// Chooses how positions are found: without OverlayInfo every reward symbol on the grid is
        /// taken, otherwise the listed reels are scanned for SymbolId. A count that differs from
        /// OverlaySymbolsCount is only logged, and the list is used as found.
        /// </summary>
        private IReadOnlyList<Point> GetTransformSymbols(IApparatus apparatus, PersonalProgressiveV2Data progressiveData)
        {
            var symbolsCountForTransform = progressiveData.OverlaySymbolsCount;
            var transfromSymbols = progressiveData.OverlayInfo.IsNullOrEmpty() ? 
                                    GetRewardSymbolsPosition(apparatus, symbolsCountForTransform) : 
                                    GetSymbolsPositionByProgressiveInfo(apparatus, progressiveData);
            var targetCount = transfromSymbols.Count;
            if (targetCount != symbolsCountForTransform)
            {
                Log.Warn($"Progress symbols desync: expected {symbolsCountForTransform}, got {targetCount}");
            }
            
            Log.Info($"{transfromSymbols.Count} progressive symbols positions [reel, row]: {string.Join("", transfromSymbols.Select(s => $"\n--->[{s.X}, {s.Y}]"))}");
            return transfromSymbols;
        }
        
        /// <summary>
        /// The counter is shared across all overlay entries, so positions are kept only up to
        /// OverlaySymbolsCount in total. E.g. with a count of 2, one match on reel 0 and two on
        /// reel 2, the first two found are kept and the third is dropped. Two entries mapping to
        /// the same reel scan it twice and can add the same cell twice.
        /// </summary>
        private static IReadOnlyList<Point> GetSymbolsPositionByProgressiveInfo(IApparatus apparatus, PersonalProgressiveV2Data progressiveData)
        {
            var symbolsCountForTransform = progressiveData.OverlaySymbolsCount;
            var strips = apparatus.GetReelsUnit().GetActualStrips();
            var transfromSymbols = new List<Point>(symbolsCountForTransform);
            var symbolCounter = 0;
            foreach (var overayInfo in progressiveData.OverlayInfo)
            {
                var reelIndex = apparatus.GetReelsUnit().GetReelIndexByCellGroupId(overayInfo.CellGroupId);
                var strip = strips[reelIndex];

                for (var row = 0; row < strip.Count; row++)
                {
                    var symbol = strip[row];
                    if (symbol.ActiveId == progressiveData.SymbolId)
                    {
                        symbolCounter++;
                        if (symbolCounter <= symbolsCountForTransform)
                            transfromSymbols.Add(new Point(reelIndex, row));
                    }
                }
            }

            return transfromSymbols;
        }

        /// <summary>
        /// No cap is applied: every cell whose symbol is flagged as a reward symbol is added, and
        /// the count only sets the list capacity. Ids the symbols provider cannot find are skipped.
        /// </summary>
        private IReadOnlyList<Point> GetRewardSymbolsPosition(IApparatus apparatus, int rewardSymbolsCount)
        {
            var strips = apparatus.GetReelsUnit().GetActualStrips();
            var transfromSymbols = new List<Point>(rewardSymbolsCount);
            strips.ForEach((strip, reelIndex) =>
            {
                strip.ForEach((symbol, row) =>
                {
                    var symbolBundle = _symbolsProvider.Wrapper.FindSymbol(symbol.ActiveId);
                    if (symbolBundle != null && symbolBundle.Description.IsRewardSymbol)
                        transfromSymbols.Add(new Point(reelIndex, row));
                });
            });
            
            return transfromSymbols;
        }

        /// <summary>
        /// The meter animation starts only after every fly chain and overlay removal task has
        /// completed; cancellation at that point skips the meter and the blink.
        /// </summary>
        private async Task PlayPersonalProgressFillAnimationAsync(IApparatus apparatus, IPersonalProgressiveView progressive, 
            PersonalProgressiveV2Data progressiveData, int level, int from, int to, string valuePattern, CancellationToken stopToken)
        {
            var transfromSymbols = GetTransformSymbols(apparatus, progressiveData);
            var tasks = await GetFlyItemsActionsAsync(apparatus, progressive, progressiveData, level, stopToken, transfromSymbols);
            await Task.WhenAll(tasks.ToArray());
            if (stopToken.IsCancellationRequested)
                return;

            // Reel animations are aborted before the meter and blink run concurrently.
            apparatus.GetAnimationUnit().AbortAllAnimations();
            await Task.WhenAll(
                progressive.AnimateProgressValueAsync(progressiveData.OverlaySymbolsCount, from, to, valuePattern),
                PlayBlinkAnimationAsync(apparatus, progressive, stopToken)
            );
        }

        /// <summary>
        /// Waits the same delay as the chain of the symbol's last item before that item starts
        /// flying, then removes the overlay from that cell.
        /// </summary>
        private async Task PlaySwitchSymbolsAnimationsAsync(IApparatus apparatus, Point position, int delay, CancellationToken stopToken)
        {
            await GameTimer.Wait(delay, apparatus.Pulse, stopToken);
            await _overlayAnimationStrategy.RemoveOverlayAsync(apparatus, position, stopToken);
        }
        
        private async Task PlayBlinkAnimationAsync(IApparatus apparatus, IPersonalProgressiveView progressive, CancellationToken stopToken)
        {
            // A view without a blink placeholder gets no blink.
            if (!progressive.TryGetBlinkPlaceholder(out var placeholder))
                return;

            var result = await CreateViewAsync<IProgressBlinkView>(stopToken);
            if (result.IsCancelled)
                return;

            // The using disposes the blink view even when cancellation returns before it is
            // removed from the placeholder.
            using (var blink = result.Result)
            {
                placeholder.AddChild(blink);
                await Task.WhenAny(blink.AnimateAsync(), GameTimer.Wait(BlinkInterval, apparatus.Pulse, stopToken));
                if (stopToken.IsCancellationRequested)
                    return;

                placeholder.RemoveChild(blink);
            }
        }

        /// <summary>
        /// Returns the already started tasks: one action chain per item plus one overlay removal
        /// per symbol. View creation is awaited item by item, so chains start one after another
        /// while earlier ones are already running.
        /// </summary>
        private async Task<List<Task>> GetFlyItemsActionsAsync(IApparatus apparatus, IPersonalProgressiveView progressive, 
            PersonalProgressiveV2Data progressiveData, int level, CancellationToken stopToken, IReadOnlyList<Point> transformSymbols)
        {
            var hasDestination = progressive.TryGetTargetPosition(out var destination);
            var actions = new List<Task>();
            // Converted to the container's local space even when no target was found; in that case
            // no items are created below.
            destination = _slotScenesProvider.Layout.MachineContainer.CalculateWorldToLocal(destination);
            var delayBetweenCells = 0;
            
            foreach (var symbol in transformSymbols)
            {
                // With multiple items enabled each symbol gets |CoinValue| items, e.g. CoinValue
                // -3 gives 3; otherwise one item. A CoinValue of 0 gives no items and no overlay
                // removal for that symbol.
                var coinsNumber = apparatus.Model.Info.ClientBehavior.PersonalProgressiveSettings.MultipleItems ? 
                                    System.Math.Abs(progressiveData.CoinValue) : 1;
                for (var coin = 0; coin < coinsNumber; coin++)
                {
                    // The setting is in seconds and is rounded to ms per item index: with 0.15,
                    // item 2 waits 300 ms. The total start delay adds the symbol offset, so the
                    // third symbol's item 1 starts at 200 + 150 ms.
                    var coinDelay = (int)System.Math.Round(coin * apparatus.Model.Info.ClientBehavior.PersonalProgressiveSettings.DelayBetweenFlyRewards * 1000f);
                    var isFirstItem = coin == 0;
                    var isLastItem = coin + 1 == coinsNumber;

                    if (hasDestination)
                    {
                        var progressResult = await CreateViewAsync<IProgressItemView>(stopToken);
                        // A cancelled creation skips the rest of this item's iteration, including
                        // its chain and, for the last item, the overlay removal.
                        if (progressResult.IsCancelled)
                            continue;
                        
                        var item = progressResult.Result;
                        item.SetLevel(level);
                        var startPosition = apparatus.GetSymbolsUnit().GetSymbolPosition(symbol.X, symbol.Y);
                        startPosition = _slotScenesProvider.Layout.MachineContainer.CalculateWorldToLocal(startPosition);
                        // Adding the item index to the draw order layers later items of a symbol
                        // above earlier ones.
                        _slotScenesProvider.Layout.MachineContainer.AddChildWithDrawOrder(
                            item,
                            item.Content.DrawOrder + coin);

                        // The last item appears static on its symbol after the symbol offset and
                        // stays there during its own delay before flying; after it lands the meter
                        // target animates.
                        if (isLastItem)
                            _actionBuilder.AddEmptyIntervalAction(delayBetweenCells)
                                .AddFuncIntervalAction(() =>
                                {
                                    item.Content.TransformModel.Position = startPosition;
                                    item.ShowStatic();
                                }, false)
                                .AddEmptyIntervalAction(coinDelay)
                                .AddProgressiveFlyItemAction(item, startPosition, destination)
                                .AddFuncIntervalAction(() =>
                                {
                                    progressive.AnimateTarget();
                                }, false);
                        else
                            if (isFirstItem)
                                _actionBuilder.AddEmptyIntervalAction(coinDelay + delayBetweenCells)
                                    .AddProgressiveFlyItemAction(item, startPosition, destination)
                                    .AddFuncIntervalAction(() =>
                                    {
                                        _machineSoundModel.GetCustomSound("personal_progressive_first_coin_drop").Play();
                                    }, false);
                            else
                                _actionBuilder.AddEmptyIntervalAction(coinDelay + delayBetweenCells)
                                    .AddProgressiveFlyItemAction(item, startPosition, destination);

                        // A single item takes the last-item branch, which has no first-coin sound,
                        // so the sound is appended here.
                        if (isFirstItem && isLastItem)
                            _actionBuilder.AddFuncIntervalAction(() =>
                            {
                                _machineSoundModel.GetCustomSound("personal_progressive_first_coin_drop").Play();
                            }, false);

                        // Every item's chain ends with the advance sound.
                        _actionBuilder.AddFuncIntervalAction(() =>
                        {
                            _machineSoundModel.GetCustomSound("progress_advance").Play();
                        }, false);
                    }

                    // Overlay removal is scheduled only once per symbol, together with its last
                    // item, even when no destination exists.
                    if (isLastItem)
                        actions.Add(PlaySwitchSymbolsAnimationsAsync(apparatus, symbol, coinDelay + delayBetweenCells, stopToken));
                    
                    // Each item's chain is built and started immediately; the builder is a shared
                    // field, so chains are assembled strictly one at a time in this loop.
                    var action = _actionBuilder.Build();
                    actions.Add(action.StartActionAsync(apparatus.Pulse, stopToken));
                }

                delayBetweenCells += AdvanceInterval;
            }

            return actions;
        }

        private TView CreateView<TView>() where TView : IContentView
        {
            return _slotSceneFactory.CreateAndInitialize<TView>();
        }
        
        private static bool PersonalProgressivePresentPredicate(NewDataResult newData)
        {
            return Utils.IsPresent<SpinResultData>(newData.Data) &&
                   Utils.IsPresent<PersonalProgressiveV2Data>(newData.Data);
        }
        
        /// <summary>
        /// The view is created on a background thread. If creation completed but the token was
        /// cancelled meanwhile, the view is disposed and an empty result is returned instead.
        /// </summary>
        private async Task<OperationResult<TView>> CreateViewAsync<TView>(CancellationToken stopToken) where TView : IContentView
        {
            var result = await AsyncOps.TryOnBackgroundThread(() => CreateView<TView>(), stopToken);
            if (result.IsCompleted && stopToken.IsCancellationRequested)
            {
                result.Result.Dispose();
                return new OperationResult<TView>();
            }
            
            return result;
        }
    }
}
