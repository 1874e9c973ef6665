/*
 * Declares the boosts tab view: Initialize hands it the tile views and the balance tile, which it
 * then exposes along with its tile and tab animators.
 */
using BB.Features.Store.Tabs.Basis.Tiles;
using BB.Features.Store.Tabs.Basis.Views;
using BB.Features.Store.Tabs.Boosts.Views.Animations;
using System;
using System.Collections.Generic;

namespace BB.Features.Store.Tabs.Boosts.Views
{
    internal interface IBoostTabView : ITabView, IDisposable
    {
        void Initialize(IReadOnlyList<ITileView> tileViews,
            IBoostsBalanceTileView boostsBalanceView);
        IBoostsBalanceTileView BoostsBalanceView { get; }
        IBoostTileAnimator BoostTileAnimator { get; }
        IBoostTabAnimator BoostTabAnimator { get; }
    }
}
