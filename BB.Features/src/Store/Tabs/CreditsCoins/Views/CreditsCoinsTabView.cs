/*
 * Store tab view for credits and coins that adds an optional sticky tile to the base TabView. The
 * constructor initializes the animator with this view before exposing it. Initialize stores the
 * sticky tile, runs the base setup, and registers the animations of the sticky tile and of each
 * tab tile with the shared synchronization player. State-change animation lists also include the
 * sticky tile's action.
 */
using System;
using System.Collections.Generic;
using BB.Features.Store.MainPopup.Views.TileTable;
using BB.Features.Store.Tabs.CreditsCoins.Views.Animations;
using BB.Features.Store.Tabs.Basis.Tiles;
using BB.Features.Store.Tabs.Basis.Views;
using BB.Features.Store.Tabs.Basis.Views.Animations;
using BB.Utils;
using Monosyne;
using Monosyne.Scene.V3;
using BB.Assets;

namespace BB.Features.Store.Tabs.CreditsCoins.Views
{
    internal class CreditsCoinsTabView : TabView, ICreditsCoinsTabView
    {
        /// <summary>
        /// Null when the tab has no sticky tile; set by Initialize and read by
        /// GetChangeStateAnimationsActions.
        /// </summary>
        private ITileView _stickyTile;

        public CreditsCoinsTabView(ContainerNode rootNode, ITabAnimator tabAnimator,
            Func<ContainerNode, TilesTableModel, IContentViewWithOverriddenSize, ITileTableComponent> tableViewFactory,
            ICreditsCoinsTabAnimator creditsCoinsTabAnimator)
            : base(rootNode, tabAnimator, tableViewFactory)
        {
            creditsCoinsTabAnimator.Initialize(this);
            CreditsCoinsTabAnimator = creditsCoinsTabAnimator;
        }

        public ICreditsCoinsTabAnimator CreditsCoinsTabAnimator { get; }
        
        public void Initialize(IReadOnlyList<ITileView> tabTilesViews, ITileView stickyTileView)
        {
            _stickyTile = stickyTileView;
            
            InitializeTabView(tabTilesViews, stickyTileView);
            
            // The controller passes null here when the sticky tile is absent or failed to load.
            if (_stickyTile != null)
            {
                var animationsGroupedByComponents = _stickyTile.GetAnimationsGroupedByComponents();
                TabAnimator.AnimationSynchronizationPlayer.AddAnimations(animationsGroupedByComponents);
            }

            tabTilesViews.ForEach(v =>
            {
                var animationsGroupedByComponents = v.GetAnimationsGroupedByComponents();
                TabAnimator.AnimationSynchronizationPlayer.AddAnimations(animationsGroupedByComponents);
            });
        }

        public override List<Monosyne.Actions.Interval.AbstractIntervalAction> GetChangeStateAnimationsActions(string componentName, string nodeName,
            string state)
        {
            var list = base.GetChangeStateAnimationsActions(componentName, nodeName, state);
            if (_stickyTile != null)
            {
                // This appends to the list returned by the base class, so the sticky tile's action
                // comes after the actions of the regular tiles.
                list.Add(_stickyTile.GetChangeStateAnimationAction(componentName, nodeName, state));
            }

            return list;
        }
    }
}
