/*
 * Creates the world's views: the world and island scroll views are built directly from the game
 * objects, while island, clouds and loading fog views are loaded through the UI factories from
 * paths the path provider resolves. Each island asset has a synchronous and an asynchronous
 * creator that resolve the same path, so callers such as IslandsController can build downloaded
 * islands at once and await islands whose bundles arrive later.
 */
using System.Threading;
using System.Threading.Tasks;
using BB.Assets;
using BB.Features.Facelift.World.Islands.Common;
using BB.Features.Facelift.World.Islands.Models;
using Core;
using Monosyne;
using Monosyne.Content;

namespace BB.App.Facelift.World.View
{
    public class WorldViewFactory : IWorldViewFactory
    {
        private readonly Game _game;
        private readonly ScreenManager _screenManager;
        private readonly IUiFactory _uiFactory;
        private readonly IAsyncUiFactory _asyncUiFactory;
        private readonly IIslandAssetPathProvider _pathProvider;

        public WorldViewFactory(Game game,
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

        public IWorldView CreateWorld()
        {
            return new WorldView(_game);
        }

        public IIslandsScrollView CreateIslandsScroll()
        {
            return new IslandsScrollView(_game, _screenManager);
        }

        public IIslandView CreateIsland(IslandModel model)
        {
            string path = _pathProvider.GetIslandPath(model.Asset);
            return _uiFactory.Create<IIslandView>(path, true);
        }

        public ICloudsView CreateClouds(IslandModel model)
        {
            string path = _pathProvider.GetCloudsPath(model.CloudsAsset);
            return _uiFactory.Create<ICloudsView>(path, true);
        }

        /// <summary>
        /// The fog path takes no model argument, so every fog view comes from the same asset.
        /// </summary>
        public ILoadingFogView CreateLoadingFog()
        {
            string path = _pathProvider.GetLoadingFogPath();
            return _uiFactory.Create<ILoadingFogView>(path, true);
        }

        /// <summary>
        /// The async variants return a cancelled result instead of a view when the token is
        /// cancelled while loading.
        /// </summary>
        public Task<IOperationResult<IIslandView>> CreateIslandAsync(IslandModel model, CancellationToken token)
        {
            // Resolved from the model's Asset exactly as in CreateIsland, so both routes load the
            // same island asset.
            string path = _pathProvider.GetIslandPath(model.Asset);
            return CreateOrDisposeAsync<IIslandView>(path, token);
        }

        public Task<IOperationResult<ICloudsView>> CreateCloudsAsync(IslandModel model, CancellationToken token)
        {
            string path = _pathProvider.GetCloudsPath(model.CloudsAsset);
            return CreateOrDisposeAsync<ICloudsView>(path, token);
        }

        /// <summary>
        /// The IContentView constraint lets the cancelled branch detach and dispose a view of any
        /// requested type.
        /// </summary>
        private async Task<IOperationResult<TResult>> CreateOrDisposeAsync<TResult>(string path,
            CancellationToken token)
            where TResult : IContentView
        {
            // Cancellation is checked after the await because the token may be cancelled while
            // loading, yet the factory can still report completion.
            var asyncResult = await _asyncUiFactory.CreateAsync<TResult>(path, true, token);
            // A view finished after cancellation is detached and disposed here, because a
            // cancelled result hands no view back to the caller to clean up.
            if (token.IsCancellationRequested && asyncResult.IsCompleted)
            {
                asyncResult.Result.DismissContentIfNotParented();
                asyncResult.Result.Dispose();
                return OperationResult<TResult>.Cancelled();
            }

            // When the token was not cancelled, or the load did not complete, the factory's result
            // passes through unchanged, so a load the factory itself cancelled reaches the caller
            // as cancelled with no view.
            return asyncResult;
        }
    }
}
