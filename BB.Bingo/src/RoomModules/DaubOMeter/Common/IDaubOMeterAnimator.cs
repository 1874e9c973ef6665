/*
 * Plays daub-o-meter animations: items flying to the progress bar, clasping and unclasping groups
 * of nodes, tier changes in default and mobile layouts, and turning the tier arrow.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Monosyne;
using Monosyne.Scene.V3;
using BB.Bingo.RoomModules.DaubOMeter.FeatureBar.Views;

namespace BB.Bingo.RoomModules.DaubOMeter.Common
{
    using Collapses = Dictionary<AbstractNode, CollapseInfo>;
    
    /// <summary>
    /// Extends IDisposable, so whoever owns the animator has to dispose it.
    /// </summary>
    interface IDaubOMeterAnimator : IDisposable
    {
        /// <summary>
        /// Only the two move animations take a CancellationToken; the other methods cannot be
        /// cancelled this way.
        /// </summary>
        Task PlayMoveItemToProgressBarAnimationAsync(Vector2D fromPoint, Vector2D toPoint, ContainerNode parentView, CancellationToken token);
        Task PlayMoveSuperSymbolItemToProgressBarAnimationAsync(Vector2D fromPoint, Vector2D toPoint, ContainerNode parentView, CancellationToken token);

        /// <summary>
        /// Collapses is a local alias for Dictionary&lt;AbstractNode, CollapseInfo&gt;, with one
        /// entry per node. The duration is in milliseconds.
        /// </summary>
        Task PlayClaspAnimationAsync(Collapses claspMap, int durationMs, IFramePulse framePulse);
        Task PlayUnclaspAnimationAsync(Collapses claspMap, int durationMs, IFramePulse framePulse);

        /// <summary>
        /// The three tier animations share the fromTier and toTier signature and differ only by
        /// layout: default, mobile minimized and mobile.
        /// </summary>
        Task PlayDefaultUpdateTierAnimationAsync(IDaubOMeterProgressView progressView, int fromTier, int toTier);
        Task PlayMobileUpdateTierAnimationMinimizedAsync(IDaubOMeterProgressView progressView, int fromTier, int toTier);
        Task PlayMobileUpdateTierAnimationAsync(IDaubOMeterProgressView progressView, int fromTier, int toTier);

        Task PlayRotationArrowToTierPointAsync(IDaubOMeterProgressView progressView, int fromTier, int toTier);
    }
}
