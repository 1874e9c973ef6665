/*
 * Declares the per-tab animator: Initialize takes the ITabView and IFramePulse it works with, and
 * it plays cancellable UiActionModel-driven animations and tile hiding.
 */
using System.Threading;
using System.Threading.Tasks;
using BB.Features.Store.Tabs.Basis.Tiles;
using Monosyne;
using BB.Features.UiActions.Models;

namespace BB.Features.Store.Tabs.Basis.Views.Animations
{
    /// <summary>
    /// Provide an abstraction for implement and control tab animations
    /// </summary>
    internal interface ITabAnimator
    {
        /// <summary>
        /// Exposes the player that synchronizes the tiles' repeating animations.
        /// </summary>
        ITabAnimationSynchronizationPlayer AnimationSynchronizationPlayer { get; }
        void Initialize(ITabView tabView, IFramePulse framePulse);
        Task PlayAnimationAsync(UiActionModel actionModel, string storeContext, CancellationToken token);
        Task HideTileAsync(ITileView tileView, CancellationToken token);
    }
}
