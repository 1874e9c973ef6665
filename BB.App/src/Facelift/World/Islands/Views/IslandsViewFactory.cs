/*
 * Creates the islands views from asset paths given by the path provider. The scroll view is
 * constructed directly; fog, background, anchors, island, milestone and cloud views come from the
 * UI factories. CreateIsland builds an island synchronously, and CreateIslandAsync builds the same
 * pieces through the async factory, checking each result's IsCompleted. For an island, each clouds
 * placeholder in the scene receives a cloud view chosen by the model's clouds asset and the
 * placeholder id. The milestone is then attached and city controls are created for the model's
 * capacity.
 */
using System.Threading;
using System.Threading.Tasks;
using BB.Assets;
using BB.Features.Facelift.World.Islands.Common;
using BB.Features.Facelift.World.Islands.Models;
using BB.MonosyneExt;
using Core;
using Monosyne;

namespace BB.App.Facelift.World.Islands.Views
{
    public class IslandsViewFactory : IIslandsViewFactory
    {
        private readonly Game _game;
        private readonly ScreenManager _screenManager;
        private readonly IUiFactory _uiFactory;
        private readonly IAsyncUiFactory _asyncUiFactory;
        private readonly IIslandAssetPathProvider _pathProvider;

        public IslandsViewFactory(
            Game game,
            ScreenManager screenManager,
            IUiFactory uiFactory,
            IAsyncUiFactory asyncUiFactory,
            IIslandAssetPathProvider pathProvider)
        {
            _game = game;
            _screenManager = screenManager;
            _uiFactory = uiFactory;
            _asyncUiFactory = asyncUiFactory;
            _pathProvider = pathProvider;
        }


        public IIslandsScrollView CreateIslandsScroll(int capacity)
        {
            return new IslandsScrollView(_game, _screenManager, capacity);
        }

        public IIslandsLoadingFogView CreateIslandsLoadingFog()
        {
            var path = _pathProvider.GetLoadingFogPath();
            return _uiFactory.Create<IIslandsLoadingFogView>(path);
        }

        public IIslandBackgroundView CreateIslandBackground()
        {
            var path = _pathProvider.GetIslandBackgroundPath();
            return _uiFactory.Create<IIslandBackgroundView>(path);
        }

        public IIslandAnchorsView CreateIslandAnchors()
        {
            var path = _pathProvider.GetIslandAnchorsPath();
            return _uiFactory.Create<IIslandAnchorsView>(path);
        }

        public IIslandView CreateIsland(IslandModel model)
        {
            var islandPath = _pathProvider.GetIslandPath(model.Asset);
            // Clouds are filled before SetMilestoneView and InitializeCities; the returned island
            // already has its milestone, so callers must not set another.
            var island = _uiFactory.Create<IIslandView>(islandPath);

            var milestonePath = _pathProvider.GetMilestonePath();
            var milestoneView = _uiFactory.Create<IIslandMilestoneView>(milestonePath);

            foreach (var (id, container) in island.EnumerateCloudsPlaceholders())
            {
                // The placeholder id, such as "3" from "clouds_3", selects which cloud asset is
                // loaded for that slot.
                var path = _pathProvider.GetCloudPath(model.CloudsAsset, id);
                var stage = _uiFactory.Create<ContentView>(path);
                container.AddChild(stage);
            }

            island.SetMilestoneView(milestoneView);
            island.InitializeCities(model.Capacity);
            return island;
        }

        public async Task<OperationResult<IIslandView>> CreateIslandAsync(
            IslandModel model,
            CancellationToken token)
        {
            // Either element may be null when its load did not complete.
            var (island, milestone) = await CreateViewsAsync(model, token);
            // After cancellation or an incomplete load, partly created views are disposed here
            // because ownership was never handed over. Either view may be null.
            if (token.IsCancellationRequested || island == null || milestone == null)
            {
                island.DisposeIfNotNull();
                milestone.DisposeIfNotNull();
                // An empty result signals cancellation or an incomplete load to the caller.
                return new OperationResult<IIslandView>();
            }

            // Both views are loaded here, so SetMilestoneView always receives a milestone.
            island.SetMilestoneView(milestone);
            island.InitializeCities(model.Capacity);
            return new OperationResult<IIslandView>(island);
        }

        /// <summary>
        /// Returns partial results: island is null if its load did not complete, and milestone is
        /// null if its load did not complete. Clouds loading stops at the first incomplete result,
        /// leaving the remaining placeholders empty, while the island and milestone are still
        /// returned.
        /// </summary>
        private async Task<(IIslandView island, IIslandMilestoneView milestoneView)> CreateViewsAsync(
            IslandModel model,
            CancellationToken token)
        {
            IIslandView view = null;
            IIslandMilestoneView islandMilestoneView = null;
            var islandPath = _pathProvider.GetIslandPath(model.Asset);
            var result = await _asyncUiFactory.CreateAsync<IIslandView>(islandPath, token: token);
            if (result.IsCompleted)
            {
                view = result.Result;
                var milestonePath = _pathProvider.GetMilestonePath();
                var milestoneViewResult = await _asyncUiFactory.CreateAsync<IIslandMilestoneView>(
                    milestonePath,
                    token: token);
                // Clouds are still loaded when the milestone did not complete; CreateIslandAsync
                // then disposes the island.
                if (milestoneViewResult.IsCompleted) islandMilestoneView = milestoneViewResult.Result;
                foreach (var (id, node) in view.EnumerateCloudsPlaceholders())
                {
                    var path = _pathProvider.GetCloudPath(model.CloudsAsset, id);
                    var cloudsResult = await _asyncUiFactory.CreateAsync<ContentView>(path, token: token);
                    // Later placeholders stay empty after a break. If the token was not cancelled
                    // and both views loaded, CreateIslandAsync still accepts the island.
                    if (!cloudsResult.IsCompleted) break;
                    
                    node.AddChild(cloudsResult.Result);
                }
            }
            return (view, islandMilestoneView);
        }
    }
}
