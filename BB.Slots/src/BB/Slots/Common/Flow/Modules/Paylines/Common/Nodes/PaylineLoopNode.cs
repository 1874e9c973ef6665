/*
 * Presents payline wins on the reels. The loop node dims the reels and plays the winning lines one
 * at a time, then repeats an all-lines view followed by each line again. It continues until its
 * token is cancelled by the caller or by a spin or autospin click. The once-only node shows all
 * lines together a single time. Each line is turned into per-cell animation entries, with reel and
 * row looked up from the machine model's payline groups. Each entry carries a flag for whether its
 * symbol carries over into the next line shown, so animations can continue across lines.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using BB.MonosyneExt;
using BB.Slots.Common.Data;
using BB.Slots.Common.Data.Betting;
using BB.Slots.Common.Flow.Graph;
using BB.Slots.Common.Flow.Modules.Common.Nodes;
using BB.Slots.Common.Flow.Modules.Paylines.Common.Data;
using BB.Slots.Common.Flow.Modules.Paylines.Common.Service;
using BB.Slots.Common.Networking.Models.Machine;
using BB.Slots.Common.Reels;
using BB.Slots.Common.Reels.Units;
using BB.Slots.Common.Ui.Bottom;
using BB.Utils;
using Monosyne;

namespace BB.Slots.Common.Flow.Modules.Paylines.Common.Nodes
{
    /// <summary>
    /// Show payline animations in loop.
    /// </summary>
    /// <typeparam name="TData">Data with paylines info.</typeparam>
    internal abstract class PaylineLoopNode<TData> : PaylineNodeBase, IFlowNode<EmptyNodeResult>
        where TData : PaylineData
    {
        protected readonly ISlotStateProvider SlotStateProvider;

        private readonly ISlotInfoProvider _slotInfoProvider;
        private readonly IBettingManager _bettingManager;
        private readonly IBottomUiManager _bottomUiManager;
        private readonly MachineEventsAggregator _eventsAggregator;

        public PaylineLoopNode(IBettingManager bettingManager, ISlotStateProvider slotStateProvider,
            ISlotInfoProvider slotInfoProvider, IBottomUiManager bottomUiManager, MachineEventsAggregator eventsAggregator)
        {
            _bettingManager = bettingManager;
            SlotStateProvider = slotStateProvider;
            _slotInfoProvider = slotInfoProvider;
            _bottomUiManager = bottomUiManager;
            _eventsAggregator = eventsAggregator;
        }

        /// <summary>
        /// The first cycle announces each win and may animate. Later cycles run until the linked
        /// token is cancelled, so the method returns only through cancellation or a fault.
        /// </summary>
        protected virtual async Task<EmptyNodeResult> ExecuteAsync(IApparatus apparatus, NewDataResult dataResult,
            CancellationToken token)
        {
            // Before the loop starts, the bottom UI is switched to its ready-to-spin state, so the
            // player can start the next spin and so skip the presentation.
            var lastUiState = _bottomUiManager.CopyActualBottomUiState(apparatus);
            var builder = new Ui.Bottom.States.BottomUiStateBuilder(lastUiState)
                .FromSlotState(SlotStateProvider).ReadyToSpin(lastUiState.BetTierPanelState.IsVisible);

            _bottomUiManager.UpdateBottomUiState(apparatus, builder.Build());

            var paylineData = dataResult.Data.GetFirstOfTypeStrict<TData>();

            // Example: a 150-coin win on a total bet of 100 sets this, which animates the lines
            // and shows scatter info in the first cycle only.
            bool isBetLimitReached = paylineData.CoinsWon >= _bettingManager.ActiveBet.TotalBet;

            var linkedSource = CancellationTokenSource.CreateLinkedTokenSource(token);
            // A single delegate instance is kept, so the same object can be removed from both
            // click events in the cancellation callback.
            var skip = new System.Action(linkedSource.Cancel);
            _eventsAggregator.SpinClicked.Subscribe(skip);
            _eventsAggregator.AutoSpinClicked.Subscribe(skip);

            // This cleanup runs once, whichever way the linked token ends: outer cancellation or a
            // click. It hides the info text, stops all animations, restores the reels and drops
            // the click subscriptions.
            linkedSource.Token.Register(
                () =>
                {
                    _eventsAggregator.HidePaylineInfo.Raise();
                    apparatus.GetAnimationUnit().AbortAllAnimations();
                    apparatus.GetSceneUnit().UnDimReels();
                    _eventsAggregator.SpinClicked.Unsubscribe(skip);
                    _eventsAggregator.AutoSpinClicked.Unsubscribe(skip);
                });

            // Any pending follow-up game, whether a bonus spin, scatter pick, wheel or mini game,
            // makes the scatter win animate and announce in the first cycle.
            bool hasExtraGame = dataResult.Data.IsPresent<BonusSpin.Data.BonusSpinResultData>() ||
                                dataResult.Data.IsPresent<PickGame.Data.ScatterGameStartData>() ||
                                dataResult.Data.IsPresent<PickGame.Data.WheelBonusStartData>() ||
                                dataResult.Data.IsPresent<PickGame.Data.MiniGameStartData>();
            var firstCycle = ShowChangingPaylinesAsync(apparatus, paylineData, true, hasExtraGame, isBetLimitReached,
                linkedSource.Token);
            // WhenAny waits for the cycle without throwing when it ends cancelled. Only a faulted
            // cycle is awaited again, so that its exception is rethrown.
            await Task.WhenAny(firstCycle);
            if (firstCycle.IsFaulted)
                await firstCycle;
            while (!linkedSource.IsCancellationRequested)
            {
                var cycle = ShowChangingPaylinesAsync(apparatus, paylineData, false, hasExtraGame, false,
                    linkedSource.Token);
                await Task.WhenAny(cycle);
                if (cycle.IsFaulted)
                    await cycle;
            }

            // Reaching this point with the caller's token intact means a click ended the loop, so
            // the next spin's start source is recorded as autospin or default.
            if (!token.IsCancellationRequested)
            {
                SlotStateProvider.TrySetSpinStartSource(SlotStateProvider.IsAutospins
                    ? SpinStartSource.Autospin
                    : SpinStartSource.Default);
            }

            return EmptyNodeResult.Skipped;
        }

        /// <summary>
        /// Plays one pass: on later cycles an all-lines view first, then the scatter if present,
        /// then each line in order. nextPayline tells each step which line follows, so shared
        /// symbols can keep animating.
        /// </summary>
        protected virtual async Task ShowChangingPaylinesAsync(IApparatus apparatus, PaylineData paylineData, bool isFirstCycle, bool hasExtraGame, bool isBetLimitReached,
            CancellationToken token)
        {
            apparatus.GetSceneUnit().DimReels();
            bool noPaylines = paylineData.Paylines.IsNullOrEmpty();
            var nextPayline = noPaylines ? PaylineInfo.Empty : paylineData.Paylines[0];

            bool isScatteredLinePresent = !paylineData.ScatterData.ScatteredSymbols.IsNullOrEmpty();
            if (!isFirstCycle) 
            {
                _eventsAggregator.HidePaylineInfo.Raise();
                // Later cycles first flash every winning cell together, and hide the previous info
                // text before doing so.
                await ShowAllPaylinesAsync(apparatus, paylineData, false, token, nextPayline);
            }

            if (token.IsCancellationRequested)
                return;

            if (isScatteredLinePresent)
            {
                // Scatter info text appears only in the first cycle, and only when a follow-up
                // game is pending or the win reached the bet.
                bool showScatterInfo = isFirstCycle && (hasExtraGame || isBetLimitReached);
                bool animateScatteredPayline = (paylineData.ScatterData.Animated || hasExtraGame ||
                                                _slotInfoProvider.CityId.In(ScatterDataUtils.PayingScatterSlots)) &&
                                               isFirstCycle;
                await ShowScatteredPaylineAsync(apparatus, paylineData.ScatterData, animateScatteredPayline,
                    isFirstCycle, showScatterInfo, noPaylines, token);
            }

            for (int i = 0; i < paylineData.Paylines.Count; i++)
            {
                if (token.IsCancellationRequested)
                    return;

                var payline = paylineData.Paylines[i];
                bool isLastPayline = i == paylineData.Paylines.Count - 1;

                if (i == paylineData.Paylines.Count - 1)
                {
                    // After the last line, play wraps to the first line, unless a scatter is
                    // present. In that case the next cycle begins with the all-lines view and the
                    // scatter, so no line follows. Example: lines A, B and C without a scatter
                    // pair A with B, B with C, and C with A.
                    nextPayline = isScatteredLinePresent ? PaylineInfo.Empty : paylineData.Paylines[0];
                }
                else
                {
                    nextPayline = paylineData.Paylines[i + 1];
                }

                await ShowSinglePaylineAsync(apparatus, payline, nextPayline, isBetLimitReached, isFirstCycle, isLastPayline, token);
            }
        }

        /// <summary>
        /// Animates the scatter cells as one batch. playSound is true only in the first cycle, and
        /// noPaylinesAfter is passed in each cell's carry-over flag.
        /// </summary>
        private async Task ShowScatteredPaylineAsync(IApparatus apparatus, ScatterPaylineData scatterData,
            bool animate, bool playSound, bool showInfo, bool noPaylinesAfter, CancellationToken token)
        {
            if (scatterData == ScatterPaylineData.Empty)
                return;

            var scatteredPositions = scatterData.ScatteredSymbols;

            var animationsInfo = new SymbolAnimationInfo[scatteredPositions.Count];
            for (int i = 0; i < scatteredPositions.Count; i++)
            {
                Point point = scatteredPositions[i];
                // Scatter points are 1-based, so subtracting 1 gives the zero-based reel and row
                // that the animation unit uses.
                animationsInfo[i] = new SymbolAnimationInfo(point.X - 1, point.Y - 1, animate, noPaylinesAfter);
            }

            if (showInfo)
            {
                if (scatterData.CoinsWon > 0)
                {
                    _eventsAggregator.ShowPaylineInfo.Raise($"Scatter paid {scatterData.CoinsWon.ToCommaSeparatedString()} Coins");
                }
            }

            var batch = new ReelsAnimationBatch(animationsInfo, true, playSound);
            // The animation is started on the apparatus scheduler and awaited. A cancelled run is
            // left to the cleanup callback, which aborts all animations, so the batch is stopped
            // only on normal completion.
            await apparatus.Scheduler.ScheduleTaskFuncAsync(a => a.GetAnimationUnit().StartAnimationAsync(batch, token), token);
            if (!token.IsCancellationRequested)
            {
                apparatus.GetAnimationUnit().StopAnimation(batch);
            }
        }

        /// <summary>
        /// Here the animate argument receives isBetLimitReached, so single lines animate only when
        /// the win reached the total bet, and only in the first cycle.
        /// </summary>
        private async Task ShowSinglePaylineAsync(IApparatus apparatus, PaylineInfo payline, PaylineInfo nextPayline,
            bool animate, bool isFirstCycle, bool isLastPayline, CancellationToken token)
        {
            var paylinesArray = apparatus.Model.PaylineGroups;

            // First throws if the machine model has no group with this payline's id.
            var model = paylinesArray.First(p => p.GroupId == payline.Id);
            bool shouldSkipNext = nextPayline == PaylineInfo.Empty;
            // The next line is reduced to its first IconsCount cells, the part of it that will be
            // animated, so overlap is checked only against those cells.
            var nextModel = shouldSkipNext ? Array.Empty<PaylineCellModel>() : paylinesArray.First(p => p.GroupId == nextPayline.Id).Paylines.Take(nextPayline.IconsCount).ToArray();

            var animationsInfo = new SymbolAnimationInfo[payline.IconsCount];
            for (int symbolInWin = 0; symbolInWin < payline.IconsCount; symbolInWin++)
            {
                // ShowPaylineCellIds holds 1-based positions within the group, and CellOrderId is
                // a 1-based row. Example: cell id 2 selects model.Paylines[1], and a CellOrderId
                // of 3 gives row 2.
                var symbol = model.Paylines[payline.ShowPaylineCellIds[symbolInWin] - 1];
                int symbolGroupId = symbol.CellGroupId;
                int reel = apparatus.GetReelsUnit().GetReelIndexByCellGroupId(symbolGroupId);
                int line = symbol.CellOrderId - 1;
                var nextModelSymbol = Array.Find(nextModel, c => c.CellGroupId == symbolGroupId && apparatus.GetSymbolsUnit().IsSameSymbol(reel, line, c.CellOrderId - 1));

                // A cell keeps animating into the next line when that line has a matching cell in
                // the same group. On the last line every cell is flagged, unless no line follows.
                bool symbolSharedBetweenPaylines = !shouldSkipNext && (nextModelSymbol != null || isLastPayline);
                animationsInfo[symbolInWin] = new SymbolAnimationInfo(reel, line, animate, symbolSharedBetweenPaylines);
            }

            var batch = new ReelsAnimationBatch(animationsInfo, true, animate);

            // Win text appears only in the first cycle, and later cycles replay the animation
            // silently.
            if (isFirstCycle)
            {
                _eventsAggregator.ShowPaylineInfo.Raise(
                    $"Payline {payline.Id} paid {payline.WinAmount.ToCommaSeparatedString()} Coins");
            }

            await apparatus.Scheduler.ScheduleTaskFuncAsync(a => a.GetAnimationUnit().StartAnimationAsync(batch, token), token);

            if (token.IsCancellationRequested)
                return;

            apparatus.GetAnimationUnit().StopAnimation(batch);
        }
    }

    internal abstract class PaylineNodeBase : IFlowNode
    {
        /// <summary>
        /// Shows every winning cell in one batch. Scatter cells come first, then payline cells,
        /// with each reel and row listed once. Afterwards, animations are suspended when a next
        /// line or a scatter will follow, and aborted otherwise.
        /// </summary>
        protected virtual async Task ShowAllPaylinesAsync(IApparatus apparatus, PaylineData paylineData, bool animateLines,
            CancellationToken token, PaylineInfo nextPayline)
        {
            var paylines = apparatus.Model.PaylineGroups;
            var animParams = new List<SymbolAnimationInfo>();

            bool animateAfter = false;
            bool textGroupMoreIconsNeeded = nextPayline != PaylineInfo.Empty;
            var nextPaylineGroup = textGroupMoreIconsNeeded ? Array.Find(paylines, p => p.GroupId == nextPayline.Id) : null;
            animateAfter |= textGroupMoreIconsNeeded;

            bool scatteredLinesPresent = !paylineData.ScatterData.ScatteredSymbols.IsNullOrEmpty();

            if (scatteredLinesPresent)
            {
                foreach (var point in paylineData.ScatterData.ScatteredSymbols)
                {
                    // Scatter cells are always marked as carrying over, so they stay lit into the
                    // following scatter step.
                    animParams.Add(new SymbolAnimationInfo(point.X - 1, point.Y - 1, animateLines, true));
                }
            }

            animateAfter |= scatteredLinesPresent;

            foreach (var payline in paylineData.Paylines)
            {
                var model = Array.Find(paylines, p => p.GroupId == payline.Id);
                // The next line's first IconsCount cells are used to decide which cells carry over
                // into it.
                var sharedModel = textGroupMoreIconsNeeded
                    ? nextPaylineGroup.Paylines.Take(nextPayline.IconsCount).ToArray()
                    : null;

                for (int i = 0; i < payline.IconsCount; i++)
                {
                    var symbol = model.Paylines[payline.ShowPaylineCellIds[i] - 1];
                    int symbolGroupId = symbol.CellGroupId;
                    int reel = apparatus.GetReelsUnit().GetReelIndexByCellGroupId(symbolGroupId);
                    int line = symbol.CellOrderId - 1;

                    // A cell that lies on several lines, or is also a scatter, is added once. The
                    // first entry wins, so scatter cells take priority over payline cells.
                    if (!animParams.Any(a => a.Row == line && a.Reel == reel))
                    {
                        // The carry-over flag is set only when a next line is given and no scatter
                        // follows, because with a scatter the scatter step comes next instead.
                        bool symbolSharedBetweenPaylines = textGroupMoreIconsNeeded && !scatteredLinesPresent &&
                                                           sharedModel.Any(c => c.CellGroupId == symbolGroupId &&
                                                                                apparatus.GetSymbolsUnit()
                                                                                    .IsSameSymbol(reel, line,
                                                                                        c.CellOrderId - 1));
                        animParams.Add(
                            new SymbolAnimationInfo(reel, line, animateLines, symbolSharedBetweenPaylines));
                    }
                }
            }

            var animBatch = new ReelsAnimationBatch(animParams.ToArray(), true, false);
            await apparatus.Scheduler.ScheduleTaskFuncAsync(a => apparatus.GetAnimationUnit().StartAnimationAsync(animBatch, token), token);
            if (token.IsCancellationRequested)
                return;

            // Suspending keeps the current frames for the next step to continue from, while
            // aborting clears them when nothing follows.
            if (animateAfter)
            {
                apparatus.GetAnimationUnit().SuspendAllAnimations();
            }
            else
            {
                apparatus.GetAnimationUnit().AbortAllAnimations();
            }
        }
    }

    /// <summary>
    /// Show payline animations once.
    /// </summary>
    /// <typeparam name="TData">Data with paylines info.</typeparam>
    internal abstract class PaylineWinNode<TData> : PaylineNodeBase, IFlowNode<EmptyNodeResult>
        where TData : PaylineData
    {
        /// <summary>
        /// Shows all winning lines once, with no next line, between dimming and undimming the
        /// reels. If the token is already cancelled, the display is skipped but the reels are still
        /// restored.
        /// </summary>
        protected async Task<EmptyNodeResult> ExecuteAsync(IApparatus apparatus, NewDataResult newData, CancellationToken token)
        {
            var paylineData = newData.Data.GetFirstOfTypeStrict<TData>();

            apparatus.GetSceneUnit().DimReels();
            if (!token.IsCancellationRequested)
            {
                await ShowAllPaylinesAsync(apparatus, paylineData, false, token, PaylineInfo.Empty);
            }

            apparatus.GetSceneUnit().UnDimReels();

            return EmptyNodeResult.FromTokenState(token);
        }
    }
}
