/*
 * Picks which registered scene nodes stay in view during wheel-spin celebrations and fish tank
 * progress steps, and hands them to a highlighted-scene holder. Nodes are registered by id.
 * Initialize must run with a canvas before any highlighting, because the holder is created there.
 * For wheel spins, a fixed layout order is intersected with the ids the won combination calls for,
 * so the final order follows the layout. Each Get method returns the holder's disposable, and
 * disposing it ends that highlight.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BB.Features.BlitzyFortune.Modules.Wheels.Views.Wedges;
using BB.MonosyneExt;
using BB.MonosyneExt.Scene.Renderers;
using BB.MonosyneExt.Utils;
using BB.Utils;
using Core.Utils;
using Monosyne.Scene.V3;

namespace BB.Features.BlitzyFortune.Views.Animations
{
    internal class BlitzyFortuneSceneHighlighter : IBlitzyFortuneSceneHighlighter
    {
        /// <summary>
        /// Builds a holder for a given canvas. It is called on every Initialize.
        /// </summary>
        private readonly Func<ContainerNode, IHighlightedSceneHolder> _highlightedSceneHolderFactory;
        /// <summary>
        /// Maps each id to its node. Every id a Get method looks up must already be registered, or
        /// the dictionary indexer throws.
        /// </summary>
        private readonly Dictionary<HighlightableTargetId, AbstractNode> _highlightableTargets;
        private IHighlightedSceneHolder _highlightedSceneHolder;
        
        public BlitzyFortuneSceneHighlighter(Func<ContainerNode, IHighlightedSceneHolder> highlightedSceneHolderFactory)
        {
            _highlightedSceneHolderFactory = highlightedSceneHolderFactory;
            _highlightableTargets = new Dictionary<HighlightableTargetId, AbstractNode>();
        }
        
        /// <summary>
        /// A repeated call disposes the previous holder before creating one for the new canvas, so
        /// only the latest holder is kept.
        /// </summary>
        public void Initialize(ContainerNode highlightingCanvas)
        {
            _highlightedSceneHolder.DisposeIfNotNull();
            _highlightedSceneHolder = _highlightedSceneHolderFactory.Invoke(highlightingCanvas);
        }

        public void RegisterHighlightableTarget(HighlightableTargetId id, AbstractNode node)
        {
            // Dictionary.Add throws on a duplicate id. To replace a node, unregister it first.
            _highlightableTargets.Add(id, node);
        }

        public void UnregisterHighlightableTarget(HighlightableTargetId id)
        {
            _highlightableTargets.Remove(id);
        }

        public IDisposable GetHighlightingAfterRegularWheelSpin(BlackwhiteWonWedgesCombination combination)
        {
            // Gives the order in which targets reach the holder. Only the ids that the combination
            // requests are kept.
            var sceneLayout = new[]
            {
                HighlightableTargetId.BackgroundFireworks,
                HighlightableTargetId.BackgroundConfetti,
                HighlightableTargetId.Wheel,
                HighlightableTargetId.ConfettiOnWheel,
                HighlightableTargetId.Blitzy
            };
            var sceneTargetIds = GetTargetIdsForHighlightingAfterRegularWheelSpin(combination);
            return GetHighlightAfterWheelSpin(sceneLayout, sceneTargetIds);
        }

        
        public IDisposable GetHighlightingAfterFinalMilestoneWheelSpin(BlackwhiteWonWedgesCombination combination)
        {
            // Same layout as the regular spin, with the daily credits widget placed first.
            var sceneLayout = new[]
            {
                HighlightableTargetId.DailyCreditsWidget,
                HighlightableTargetId.BackgroundFireworks,
                HighlightableTargetId.BackgroundConfetti,
                HighlightableTargetId.Wheel,
                HighlightableTargetId.ConfettiOnWheel,
                HighlightableTargetId.Blitzy
            };
            var sceneTargetIds = GetTargetIdsForHighlightingAfterFinalMilestoneWheelSpin(combination);
            return GetHighlightAfterWheelSpin(sceneLayout, sceneTargetIds);
        }


        #region WhenProgressUpdateMilestone
        
        /// <summary>
        /// Targets reach the holder in this array order.
        /// </summary>
        public IDisposable GetHighlightingWhenProgressUpdating()
        {
            var highlightTargetIds = new[]
            {
                HighlightableTargetId.FishTankStand,
                HighlightableTargetId.PrsIndicator,
                HighlightableTargetId.FishTank,
                HighlightableTargetId.RetentionProgressBar,
                HighlightableTargetId.Blitzy
            };
            var highlightTargets = highlightTargetIds
                .SelectArray(x => _highlightableTargets[x]);
            
            return ShowHighlighted(highlightTargets);
        }

        #endregion
        
        #region WhenMilestoneCollecting
        
        public IDisposable GetHighlightingWhenMilestoneCollecting()
        {
            var highlightTargetIds = new[]
            {
                HighlightableTargetId.FishTankStand,
                HighlightableTargetId.PrsIndicator,
                HighlightableTargetId.FishTank
            };
            var highlightTargets = highlightTargetIds
                .SelectArray(x => _highlightableTargets[x]);

            return ShowHighlighted(highlightTargets);
        }
        
        #endregion
        
        #region WhenRewardsClaiming
        
        /// <summary>
        /// Reuses the milestone-collecting set: the fish tank stand, the status indicator and the
        /// fish tank.
        /// </summary>
        public IDisposable GetHighlightingForUpdatesInFishTank()
        {
            return GetHighlightingWhenMilestoneCollecting();
        }

        #endregion

        #region Internal
        
        private IDisposable GetHighlightAfterWheelSpin(IEnumerable<HighlightableTargetId> sceneLayout, IEnumerable<HighlightableTargetId> sceneTargetIds)
        {
            // Join keeps the outer sequence's order and drops ids missing from the layout. For
            // example, Both requests Wheel, BackgroundFireworks, Blitzy, which comes out as
            // BackgroundFireworks, Wheel, Blitzy.
            var highlightTargetIds = sceneLayout
                .Join(sceneTargetIds, o => o, i => i, (o, i) => o);

            var highlightTargets = highlightTargetIds.SelectArray(t => _highlightableTargets[t]);
            
            return ShowHighlighted(highlightTargets);
        }
        
        private static IEnumerable<HighlightableTargetId> GetTargetIdsForHighlightingAfterFinalMilestoneWheelSpin(BlackwhiteWonWedgesCombination combination)
        {
            foreach (var targetId in GetTargetIdsForHighlightingAfterRegularWheelSpin(combination))
            {
                yield return targetId;
            }
            // Appended last here, but the final-milestone layout puts it first after the join.
            yield return HighlightableTargetId.DailyCreditsWidget;
        }
        
        private static IEnumerable<HighlightableTargetId> GetTargetIdsForHighlightingAfterRegularWheelSpin(BlackwhiteWonWedgesCombination combination)
        {
            // The wheel is highlighted for every combination.
            yield return HighlightableTargetId.Wheel;
            
            // None and MainLocked stop here, so only the wheel is highlighted, with no effects and
            // no Blitzy.
            if (combination.In(BlackwhiteWonWedgesCombination.None, BlackwhiteWonWedgesCombination.MainLocked))
                yield break;
                
            // Both gets fireworks. Any other combination, such as Inner, gets both confetti
            // targets, giving Wheel, BackgroundConfetti, ConfettiOnWheel, Blitzy, which the layout
            // reorders to BackgroundConfetti, Wheel, ConfettiOnWheel, Blitzy.
            if (combination == BlackwhiteWonWedgesCombination.Both)
            {
                yield return HighlightableTargetId.BackgroundFireworks;
            }
            else
            {
                yield return HighlightableTargetId.BackgroundConfetti;
                yield return HighlightableTargetId.ConfettiOnWheel;
            }
                
            yield return HighlightableTargetId.Blitzy;
        }

        private IDisposable ShowHighlighted(AbstractNode[] highlightTargets)
        {
            // An empty array returns a no-op disposable without touching the holder. Any other
            // array needs the holder created by Initialize.
            return highlightTargets.IsNullOrEmpty() 
                ? Disposable.NullDisposable 
                : _highlightedSceneHolder.HighlightScene(highlightTargets);
        }

        #endregion
    }
}
