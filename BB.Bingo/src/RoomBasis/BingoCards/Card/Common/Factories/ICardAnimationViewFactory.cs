/*
 * Creates card overlay views: any ICardAnimationView type through the generic Create, the bad
 * bingo countdown view, and the collection item achieved view for a collection id. Only the last
 * is async and cancellable, and it reports its outcome through an operation result.
 */
using BB.Bingo.RoomBasis.BingoCards.Card.Bingo;
using System.Threading;
using System.Threading.Tasks;
using Core;

namespace BB.Bingo.RoomBasis.BingoCards.Card.Common.Factories;

internal interface ICardAnimationViewFactory {
    TView Create<TView>() where TView : ICardAnimationView;
    IBadBingoCountdownView CreateBadBingoCountdownView();
    Task<IOperationResult<ICollectionItemAchievedView>> CreateCollectionItemAchievedViewAsync(int collectionId, CancellationToken token);
}
