/*
 * Declares a store tile view that exposes its TileViewModel, hands out animation pieces for the
 * tab to drive, and hides itself asynchronously.
 */
using BB.Assets;
using BB.Features.Store.Tabs.Basis.Views;
using Monosyne.Actions.Interval;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace BB.Features.Store.Tabs.Basis.Tiles
{
    /// <summary>
    /// Provide an abstraction for widget tile
    /// </summary>
    internal interface ITileView : IContentViewWithOverriddenSize
    {
        /// <summary>
        /// Passes the tile itself, so one handler can serve many tiles.
        /// </summary>
        event Action<ITileView> Hidden;
        TileViewModel ViewModel { get; }
        bool TryPlayAnimationForMostPopularBadge();
        AbstractIntervalAction GetChangeStateAnimationAction(string componentName, string nodeName, string state);
        /// <summary>
        /// Returns repeat intervals grouped by component name, the same dictionary type that
        /// ITabAnimationSynchronizationPlayer.AddAnimations accepts.
        /// </summary>
        IReadOnlyDictionary<string, List<RepeatInterval>> GetAnimationsGroupedByComponents();
        Task HideTileAsync();
    }
}
