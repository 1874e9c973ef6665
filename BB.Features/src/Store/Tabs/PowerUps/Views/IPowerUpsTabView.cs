/*
 * Declares the power-ups tab view: Initialize hands it the tile views and the balance tile, which
 * it then exposes with its tile and tab animators, as IBoostTabView does.
 */
using System.Collections.Generic;
using BB.Features.PowerUps.Models;
using BB.Features.Store.Tabs.Basis.Tiles;
using BB.Features.Store.Tabs.Basis.Views;
using BB.Features.Store.Tabs.PowerUps.Views.Animations;

namespace BB.Features.Store.Tabs.PowerUps.Views
{
    internal interface IPowerUpsTabView : ITabView
    {
        void Initialize(IReadOnlyList<ITileView> tileViews,
            IPowerUpsBalanceTileView powerUpsBalanceTileView);
        IPowerUpsBalanceTileView PowerUpsBalanceView { get; }
        IPowerUpsTileAnimator PowerUpsTileAnimator { get; }
        IPowerUpsTabAnimator PowerUpsTabAnimator { get; }
    }
}
