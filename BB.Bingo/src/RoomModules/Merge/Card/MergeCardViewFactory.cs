/*
 * Builds the card view for merge rooms by loading the resource at the path given by
 * IMergePathResolver, with default download settings. The result is typed as IMergeCardView and
 * then exposed as ICardView, which lets MergeCardController cast the card's view back to
 * IMergeCardView.
 */
using System.Threading;
using System.Threading.Tasks;
using BB.Bingo.RoomBasis.BingoCards.Card;
using BB.Bingo.RoomBasis.BingoCards.Common;
using BB.Bingo.RoomModules.Merge.Common;
using BB.Bingo.RoomModules.Merge.Card.Views;
using BB.Features.Resources;
using BB.Features.Resources.Remote.Models;
using Core;
using BB.Utils;

namespace BB.Bingo.RoomModules.Merge.Card
{
    internal class MergeCardViewFactory : IBingoCardViewsFactory
    {
        private readonly IMergePathResolver _mergePathResolver;
        private readonly ICreateResourceCommand _createResourceCommand;

        public MergeCardViewFactory(
            IMergePathResolver mergePathResolver,
            ICreateResourceCommand createResourceCommand)
        {
            _mergePathResolver = mergePathResolver;
            _createResourceCommand = createResourceCommand;
        }

        public Task<IOperationResult<ICardView>> CreateCardViewAsync(BingoCardModel model,
            CancellationToken token) =>
            _createResourceCommand
                .ExecuteAsync<IMergeCardView>(_mergePathResolver.ResolveCardViewPath(), DownloadSettings.Default, token)
                .AsInterfaceAsync()
                .AsCovariantAsync<ICardView, IMergeCardView>();
    }
}
