/*
 * Creates the collection module's views from paths supplied by the path resolver. The pre-round
 * widget and the puzzle rack are loaded asynchronously through the resource command with default
 * download settings and a caller-supplied cancellation token, and their results are re-typed to
 * the view interfaces. The cards rack view is created synchronously through the UI factory.
 */
using BB.Assets;
using BB.Bingo.RoomModules.CollectionMechanics.CollectionRack.Cards.Views;
using BB.Bingo.RoomModules.CollectionMechanics.CollectionRack.Puzzles.Views;
using BB.Bingo.RoomModules.CollectionMechanics.PreRound.Views;
using BB.Features.Resources;
using BB.Features.Resources.Remote.Models;
using BB.Utils;
using Core;
using System.Threading;
using System.Threading.Tasks;

namespace BB.Bingo.RoomModules.CollectionMechanics.Common
{
    internal class CollectionMechanicsViewFactory : ICollectionMechanicsViewFactory
    {
        private readonly ICreateResourceCommand _createResourceCommand;
        private readonly ICollectionMechanicsPathResolver _collectionMechanicsPathResolver;
        private readonly IUiFactory _uiFactory;

        public CollectionMechanicsViewFactory(
            ICreateResourceCommand createResourceCommand,
            ICollectionMechanicsPathResolver collectionMechanicsPathResolver,
            IUiFactory uiFactory)
        {
            _createResourceCommand = createResourceCommand;
            _collectionMechanicsPathResolver = collectionMechanicsPathResolver;
            _uiFactory = uiFactory;
        }

        /// <summary>
        /// The caller receives the operation result and must check it for cancellation, as
        /// PuzzleRackController does.
        /// </summary>
        public Task<IOperationResult<ICollectionMechanicsPreRoundWidgetView>> CreatePreRoundWidgetViewAsync(CancellationToken token)
        {
            var path = _collectionMechanicsPathResolver.ResolvePreRoundWidgetViewPath();
            return _createResourceCommand.ExecuteAsync<ICollectionMechanicsPreRoundWidgetView>(path, DownloadSettings.Default, token)
                .AsInterfaceAsync<ICollectionMechanicsPreRoundWidgetView>();
        }
        
        public Task<IOperationResult<IPuzzleRackView>> CreatePuzzleRackViewAsync(CancellationToken token)
        {
            var path = _collectionMechanicsPathResolver.ResolvePuzzleRackViewPath();
            return _createResourceCommand.ExecuteAsync<IPuzzleRackView>(path, DownloadSettings.Default, token)
                .AsInterfaceAsync<IPuzzleRackView>();
        }
        
        public ICollectionRackView CreateCardsRackView()
        {
            var path = _collectionMechanicsPathResolver.ResolveCardsRackViewPath();
            return _uiFactory.Create<ICollectionRackView>(path, true);
        }
    }
}
