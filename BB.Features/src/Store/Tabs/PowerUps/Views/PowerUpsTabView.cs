/*
 * Power-ups store tab view. The constructor takes the root node's frame pulse, initializes both
 * the tile animator and the tab animator with it (the tab animator also with this view), and then
 * exposes them. Initialize runs the base setup with the balance tile as its extra tile and stores
 * that tile as PowerUpsBalanceView.
 */
using BB.Features.PowerUps.Models;
using BB.Features.Store.MainPopup.Views.TileTable;
using BB.Features.Store.Tabs.Basis.Views;
using BB.Features.Store.Tabs.Basis.Views.Animations;
using BB.Features.Store.Tabs.Basis.Tiles;
using BB.Features.Store.Tabs.PowerUps.Views.Animations;
using BB.Features.Store.Tiles.FeaturedSystem;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using Monosyne;
using Monosyne.Scene.V3;
using System.Collections.Generic;
using BB.Assets;

namespace BB.Features.Store.Tabs.PowerUps.Views
{
    internal class PowerUpsTabView : TabView, IPowerUpsTabView
    {
        public PowerUpsTabView(ContainerNode rootNode, ITabAnimator tabAnimator,
            System.Func<ContainerNode, TilesTableModel, IContentViewWithOverriddenSize, ITileTableComponent> tableViewFactory,
            IPowerUpsTileAnimator powerUpsTileAnimator, IPowerUpsTabAnimator powerUpsTabAnimator)
            : base(rootNode, tabAnimator, tableViewFactory)
        {
            var framePulse = rootNode.GetFramePulse();

            powerUpsTileAnimator.Initialize(framePulse);
            // The tab animator keeps this view and later reads PowerUpsTileAnimator and
            // PowerUpsBalanceView from it.
            powerUpsTabAnimator.Initialize(this, framePulse);

            PowerUpsTileAnimator = powerUpsTileAnimator;
            PowerUpsTabAnimator = powerUpsTabAnimator;
        }

        public void Initialize(IReadOnlyList<ITileView> tileViews, IPowerUpsBalanceTileView powerUpsBalanceTileView)
        {
            InitializeTabView(tileViews, powerUpsBalanceTileView);
            PowerUpsBalanceView = powerUpsBalanceTileView;
        }

        /// <summary>
        /// Null until Initialize runs, so enrollment animations that read it must not start before
        /// then.
        /// </summary>
        public IPowerUpsBalanceTileView PowerUpsBalanceView { get; private set; }

        public IPowerUpsTileAnimator PowerUpsTileAnimator { get; }
        public IPowerUpsTabAnimator PowerUpsTabAnimator { get; }
    }
}
