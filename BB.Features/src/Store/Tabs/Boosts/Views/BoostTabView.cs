/*
 * Boost tab view that wires the boost animators to the tab. The constructor takes the root node's
 * frame pulse and initializes both animators with it. The tab animator also receives this view, so
 * it can reach BoostsBalanceView, BoostTileAnimator and TabAnimator. Initialize passes the tiles
 * and balance view to the base and keeps the balance view.
 */
using System;
using BB.Features.Store.Tabs.Basis.Tiles;
using BB.Features.Store.Tabs.Basis.Views;
using BB.Features.Store.Tabs.Basis.Views.Animations;
using BB.Features.Store.Tabs.Boosts.Views.Animations;
using BB.MonosyneExt.Utils;
using Monosyne.Scene.V3;

namespace BB.Features.Store.Tabs.Boosts.Views
{
    internal class BoostTabView : TabView, IBoostTabView
    {
        public BoostTabView(ContainerNode rootNode,
            ITabAnimator tabAnimator,
            Func<ContainerNode, BB.Features.Store.MainPopup.Views.TileTable.TilesTableModel, BB.Assets.IContentViewWithOverriddenSize, BB.Features.Store.MainPopup.Views.TileTable.ITileTableComponent> tableViewFactory,
            IBoostTileAnimator boostTileAnimator,
            IBoostTabAnimator boostTabAnimator)
            : base(rootNode,
                tabAnimator,
                tableViewFactory)
        {
            var framePulse = rootNode.GetFramePulse();
            boostTileAnimator.Initialize(framePulse);
            boostTabAnimator.Initialize(this, framePulse);
            BoostTileAnimator = boostTileAnimator;
            BoostTabAnimator = boostTabAnimator;
        }
        
        /// <summary>
        /// BoostsBalanceView stays null until this runs, so balance animations in BoostTabAnimator
        /// need Initialize called first.
        /// </summary>
        public void Initialize(System.Collections.Generic.IReadOnlyList<ITileView> tileViews, IBoostsBalanceTileView boostsBalanceView)
        {
            InitializeTabView(tileViews, boostsBalanceView);
            BoostsBalanceView = boostsBalanceView;
        }

        public IBoostsBalanceTileView BoostsBalanceView { get; private set; }
        public IBoostTileAnimator BoostTileAnimator { get; }
        public IBoostTabAnimator BoostTabAnimator { get; }
    }
}
