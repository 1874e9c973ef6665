/*
 * Base view for a store tab. It owns the tile table component and the tile views, and supplies the
 * per-tile animation actions and the most-popular badge sound that TabAnimator requests. The
 * constructor gives the animator a reference to this view. A derived class must then call
 * InitializeTabView before any animation method, because those methods read _tileViews through a
 * null-forgiving operator. Dispose disposes the table and stops the idle animation player.
 */
#nullable enable
using System;
using System.Collections.Generic;
using System.Linq;
using BB.Assets;
using BB.Features.Infra;
using BB.Features.Store.MainPopup.Views.TileTable;
using BB.Features.Store.Tabs.Basis.Tiles;
using BB.Features.Store.Tabs.Basis.Views.Animations;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using Monosyne.Actions.Interval;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;
using BB.Utils;

namespace BB.Features.Store.Tabs.Basis.Views
{
    internal class TabView : ITabView
    {
        private readonly Func<ContainerNode, TilesTableModel, IContentViewWithOverriddenSize, ITileTableComponent> _tableViewFactory;
        private readonly IControlComponentHolder _mostPopularBadgeSoundStates;
        private readonly ContainerNode _rootNode;
        private IReadOnlyList<ITileView>? _tileViews;

        protected TabView(
            ContainerNode rootNode,
            ITabAnimator tabAnimator,
            Func<ContainerNode, TilesTableModel, IContentViewWithOverriddenSize, ITileTableComponent> tableViewFactory)
        {
            // The animator only keeps this reference here, so passing this before the remaining
            // fields are assigned does not reach uninitialized state.
            tabAnimator.Initialize(this, rootNode.GetFramePulse());
            TabAnimator = tabAnimator;
            _tableViewFactory = tableViewFactory;
            _rootNode = rootNode;
            _mostPopularBadgeSoundStates = rootNode.FindByIdAndVerify<IControlComponentHolder>("most_popular_sound");
        }

        public ITabAnimator TabAnimator { get; }
        public ITileTableComponent? TableComponent { get; private set; }

        /// <summary>
        /// Returns one action per tile, in the order of _tileViews. TabAnimator wraps them for
        /// parallel playback.
        /// </summary>
        public virtual List<AbstractIntervalAction> GetChangeStateAnimationsActions(
            string componentName, string nodeName, string state)
        {
            var renderTimeActions = new List<AbstractIntervalAction>();

            foreach (var tileView in _tileViews!)
            {
                renderTimeActions.Add(tileView.GetChangeStateAnimationAction(componentName, nodeName, state));
            }

            return renderTimeActions;
        }

        public void PlayMostPopularBadge()
        {
            // The Where predicate triggers the badge on each tile, and ToArray forces it to run
            // for every tile.
            var processedTileViews = _tileViews!
                .Where(tileView => tileView.TryPlayAnimationForMostPopularBadge())
                .ToArray();
            // The sound plays only when exactly one tile showed a badge and that tile isn't the
            // first visible one. For example, a single badge on tile 5 that is further down the
            // table plays the sound, while two badged tiles play none.
            if (processedTileViews.Length == 1
                && !TableComponent!.IsFirstVisibleTile(processedTileViews[0].ViewModel.Id))
            {
                _mostPopularBadgeSoundStates.ToState("play");
            }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                TableComponent.DisposeIfNotNull();

                // Stopping the synchronization player detaches the idle animations from the frame
                // pulse, so they stop stepping this tab's tiles.
                TabAnimator.AnimationSynchronizationPlayer.Stop();
            }
        }

        protected void InitializeTabView(
            IReadOnlyList<ITileView> tabTilesViews,
            IContentViewWithOverriddenSize stickyTileView)
        {
            // The table model is built from the tiles before the table component is created from
            // it.
            var tilesTableModel = CreateTilesTableModel(tabTilesViews);
            _tileViews = tabTilesViews;
            TableComponent = _tableViewFactory(_rootNode, tilesTableModel, stickyTileView);
        }

        /// <summary>
        /// Tiles are ordered by ascending view-model id. ToDictionary throws ArgumentException if
        /// two tiles share an id.
        /// </summary>
        private static TilesTableModel CreateTilesTableModel(IReadOnlyList<ITileView> tabTilesViews)
        {
            var sortedTiles = tabTilesViews
                .OrderBy(tile => tile.ViewModel.Id)
                .ToArray(tabTilesViews.Count);

            var tileViewModels = sortedTiles.Select(tile => tile.ViewModel).ToList();
            var tileViewsById = sortedTiles.ToDictionary(tile => tile.ViewModel.Id, tile => tile);
            return new TilesTableModel(tileViewModels, tileViewsById);
        }
    }
}
