/*
 * Declares the credits and coins tab view, initialized with its tile views and a separate sticky
 * tile view, and exposing its tab animator.
 */
using System.Collections.Generic;
using BB.Features.Store.Tabs.Basis.Tiles;
using BB.Features.Store.Tabs.Basis.Views;
using BB.Features.Store.Tabs.CreditsCoins.Views.Animations;

namespace BB.Features.Store.Tabs.CreditsCoins.Views
{
    internal interface ICreditsCoinsTabView : ITabView
    {
        ICreditsCoinsTabAnimator CreditsCoinsTabAnimator { get; }
        void Initialize(IReadOnlyList<ITileView> tabTilesViews, ITileView stickyTileView);
    }
}
