/*
 * Card views for the bingo card list are loaded by handing each request to the resource-creation
 * command, which deals with download and cancellation; this factory only chooses the path and
 * settings and returns the command's operation result.
 */
using System.Threading;
using System.Threading.Tasks;
using BB.Assets;
using BB.Bingo.RoomBasis.BingoCards.Card;
using BB.Bingo.RoomBasis.BingoCards.Common;
using BB.Bingo.RoomModules.Minions.Common;
using BB.Features.Resources;
using BB.Features.Resources.Remote.Models;
using BB.Utils;
using Core;

namespace BB.Bingo.RoomModules.Minions.RoundFeatureBar.Card
{
    /// <summary>
    /// Creates the card view from the path chosen by the minions path resolver, using default
    /// download settings; the card model is not used.
    /// </summary>
    internal class MinionsCardViewFactory : IBingoCardViewsFactory
    {
        private readonly ICreateResourceCommand _createResourceCommand;
        private readonly IMinionsPathResolver _pathResolver;

        public MinionsCardViewFactory(
            ICreateResourceCommand createResourceCommand,
            IMinionsPathResolver pathResolver)
        {
            _createResourceCommand = createResourceCommand;
            _pathResolver = pathResolver;
        }
        
        public Task<IOperationResult<ICardView>> CreateCardViewAsync(BingoCardModel cardModel, CancellationToken token)
        {
            // Every card gets the same path, whatever its model. AsInterfaceAsync adapts the
            // command's result to the Task<IOperationResult<ICardView>> this method must return.
            return _createResourceCommand.ExecuteAsync<ICardView>(
                            _pathResolver.ResolveCardViewPath(),
                            DownloadSettings.Default,
                            token)
                        .AsInterfaceAsync();
        }
    }
}
