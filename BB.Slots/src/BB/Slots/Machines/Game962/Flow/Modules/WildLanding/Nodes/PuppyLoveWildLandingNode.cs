/*
 * Plays a wild landing animation once per marked feature. It runs only while bonus spins are
 * active and the counter says the feature has not been shown. It starts every reel with the same
 * parameters and schedules a staggered stop for each reel. As each reel stops, it turns that
 * reel's cells into wilds one cell at a time and plays an animation on each. The counter and the
 * slot state provider are injected. Every await is followed by a cancellation check that ends the
 * work early.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using BB.Slots.Common.Flow;
using BB.Slots.Common.Flow.Graph;
using BB.Slots.Common.Flow.Modules.Common.Nodes;
using BB.Slots.Common.Reels;
using BB.Slots.Common.Reels.Anticipator;
using BB.Slots.Common.Reels.Units;
using BB.Slots.Machines.Game962.Flow.Modules.WildLanding.Services;
using Monosyne;
using Monosyne.Threading;

namespace BB.Slots.Machines.Game962.Flow.Modules.WildLanding.Nodes
{
    /// <summary>
    /// Flow node for Puppy Love. On the first free-spin of a bonus round plays the Wild Landing animation:
    /// the reels spin up and stop one at a time, each cell of a stopped reel is replaced by a wild
    /// (left wild on the left half, right wild on the rest) and plays the `addition` animation.
    /// </summary>
    internal class PuppyLoveWildLandingNode : IFlowNode<EmptyNodeResult>
    {
        /// <summary>
        /// Filled into the stop indices for every cell of a reel, in place of real symbol stops.
        /// </summary>
        private const int EmptyIndex = -1;
        /// <summary>
        /// Symbol indices passed to SetSymbol. Which one is used depends on which half of the reels
        /// a cell is in.
        /// </summary>
        private const int LeftWildIndex     = 1;
        private const int RightWildIndex    = 226;

        /// <summary>
        /// Delay values passed to GameTimer.Wait, and StartDuration to the spin start parameters,
        /// as multipliers of reel and line indices where noted below.
        /// </summary>
        private const int StartDuration = 100;
        private const int StopDelay     = 400;
        private const int AfterLandingDelay = 750;
        private const int AnimDelay = 75;

        private const float SpinSpeed       = -2500;
        private const string AnimationName  = "addition";

        /// <summary>
        /// The lambda ignores the IdleResult and runs ExecuteAsync. Its predicate always returns
        /// true, so the condition never blocks the node.
        /// </summary>
        public static readonly IFlowTaskSource<PuppyLoveWildLandingNode, EmptyNodeResult> TaskSource =
            FlowTaskSource<PuppyLoveWildLandingNode, EmptyNodeResult>.WithTask<IdleNode, IdleResult>(
                (s, a, r, t) => s.ExecuteAsync(a, t),
                r => true);

        private static readonly SpinStartParams SpinStartParams = new SpinStartParams
        {
            Duration = StartDuration,
            Velocity = new Vector2D(0, SpinSpeed)
        };

        private readonly IPuppyLoveWildLandingCounter _counter;
        private readonly ISlotStateProvider _slotStateProvider;

        public PuppyLoveWildLandingNode(IPuppyLoveWildLandingCounter counter, ISlotStateProvider slotStateProvider)
        {
            _counter = counter;
            _slotStateProvider = slotStateProvider;
        }

        private async Task<EmptyNodeResult> ExecuteAsync(IApparatus apparatus, CancellationToken token)
        {
            if (!_slotStateProvider.BonusSpins.IsActive || _counter.WasFeatureShown)
            {
                return EmptyNodeResult.FromTokenState(token);
            }

            // Marked before the first await, so an animation cancelled midway still counts as
            // shown for the guard above.
            _counter.SetShown();

            // The same start parameters are used for every reel.
            var startParams = Enumerable.Repeat(SpinStartParams, apparatus.Model.CellGroups.Length).ToArray();
            // Both tasks must finish before any reel is told to stop.
            await Task.WhenAll(apparatus.GetSpinUnit().StartReelsAsync(token, startParams),
                apparatus.GetSpinUnit().WaitForAccelerateAsync(token));

            var tasks = new List<Task>();
            // The stop tasks are created in one pass but stagger themselves by reel index. A
            // cancellation here returns without awaiting the tasks already created.
            for (var reel = 0; reel < apparatus.Model.CellGroups.Length; reel++)
            {
                if (token.IsCancellationRequested)
                {
                    return EmptyNodeResult.FromTokenState(token);
                }

                tasks.Add(StopReelAndLandAsync(apparatus, reel, token));
            }
            await Task.WhenAll(tasks);

            if (token.IsCancellationRequested)
            {
                return EmptyNodeResult.FromTokenState(token);
            }

            await GameTimer.Wait(AfterLandingDelay, apparatus.Pulse, token);
            return EmptyNodeResult.FromTokenState(token);
        }

        private static async Task StopReelAndLandAsync(IApparatus apparatus, int reel, CancellationToken token)
        {
            // Reel 0 stops at once and reel 2 waits 800, since each reel waits StopDelay times its
            // index.
            await GameTimer.Wait(StopDelay * reel, apparatus.Pulse, token);

            if (token.IsCancellationRequested)
            {
                return;
            }

            // Created before StopReelAsync is called, so it is already waiting when the reel
            // stops.
            var waitStopTask = apparatus.GetSpinUnit().WaitForReelStopAsync(reel, token);
            var indicies = Enumerable.Repeat(EmptyIndex, apparatus.Model.CellGroups[reel].Cells.Length);
            await Task.WhenAll(apparatus.GetSpinUnit().StopReelAsync(
                reel,
                indicies,
                ReelAnticipationInfo.NoAnticipation,
                false,
                token), waitStopTask);

            if (token.IsCancellationRequested)
            {
                return;
            }

            await Task.WhenAll(Enumerable.Range(0, apparatus.Model.CellGroups[reel].Cells.Length)
                .Select(line => AnimateWithDelayAsync(apparatus, reel, line, token))
                .ToArray());
        }

        private static async Task AnimateWithDelayAsync(IApparatus apparatus, int reel, int line, CancellationToken token)
        {
            await GameTimer.Wait(line * AnimDelay, apparatus.Pulse, token);

            if (token.IsCancellationRequested)
            {
                return;
            }

            // With 5 reels, 5 / 2 is 2, so reels 0 and 1 get the left wild and reels 2 to 4 get
            // the right wild.
            var wildExpanded = reel < apparatus.Model.CellGroups.Length / 2 ? LeftWildIndex : RightWildIndex;
            apparatus.GetSymbolsUnit().SetSymbol(reel, line, wildExpanded, new Size(1, 1));

            // Waits one frame after the symbol is replaced and before its animation starts.
            await apparatus.BackGroup.Container.Game.NextFrameActionPass;

            if (token.IsCancellationRequested)
            {
                return;
            }

            var landedWild = new SymbolAnimationInfo(reel, line, true, false, AnimationName);
            var animBatch = new ReelsAnimationBatch(new[] { landedWild }, false, false);

            // The animation is started through the apparatus scheduler rather than called
            // directly. The batch holds only this one cell.
            await apparatus.Scheduler.ScheduleTaskFuncAsync(a => a.GetAnimationUnit().StartAnimationAsync(animBatch, token), token);
        }
    }
}
