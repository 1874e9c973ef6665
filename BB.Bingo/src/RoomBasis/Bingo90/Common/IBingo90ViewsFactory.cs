/*
 * Asynchronously creates Bingo 90 views: bundle views for one to four cards, the round summary
 * cards and places state views, bingo animation views, preview views and card spacing views. Every
 * method takes a cancellation token and wraps its view in an operation result. Most return the
 * concrete OperationResult, but the preview switcher, preview card and bad bingo countdown methods
 * return the IOperationResult interface instead, so callers handle two result shapes.
 */
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using BB.Bingo.RoomBasis.Bingo90.Card.Views;
using BB.Bingo.RoomBasis.Bingo90.PreviewCards.Views;
using BB.Bingo.RoomBasis.Bingo90.RoundSummary.BingoPlacesState;
using BB.Bingo.RoomBasis.Bingo90.RoundSummary.CardsState;
using BB.Bingo.RoomBasis.BingoCards.Card;
using BB.Bingo.RoomBasis.BingoCards.Card.Bingo;
using BB.Bingo.RoomBasis.PreGameRack.PurchaseBundles.Tabs.SelectBundle.Views;
using Core;

namespace BB.Bingo.RoomBasis.Bingo90.Common
{
    internal interface IBingo90ViewsFactory
    {
        Task<OperationResult<BundleOneCardView>> CreateBundleOneCardViewAsync(CancellationToken token);
        Task<OperationResult<BundleTwoCardView>> CreateBundleTwoCardViewAsync(CancellationToken token);
        Task<OperationResult<BundleThreeCardView>> CreateBundleThreeCardViewAsync(CancellationToken token);
        Task<OperationResult<BundleFourCardView>> CreateBundleFourCardViewAsync(CancellationToken token);
        Task<OperationResult<IBingo90CardsStateView>> CreateSummaryCardsStateViewAsync(CancellationToken token);
        Task<OperationResult<IBingo90PlacesStateView>> CreateSummaryPlacesStateViewAsync(CancellationToken token);
        Task<OperationResult<IBingo90FullHouseBingoAnimationView>> CreateFullHouseBingoAnimationViewAsync(CancellationToken token);
        Task<OperationResult<IBingo90BadBingoAnimationView>> CreateBadBingoAnimationViewAsync(CancellationToken token);
        Task<OperationResult<IBingo90LateBingoAnimationView>> CreateLateBingoAnimationViewAsync(CancellationToken token);
        Task<IOperationResult<IBingo90PreviewCardsSwitcherView>> CreatePreviewCardsSwitcherViewAsync(CancellationToken token);
        /// <summary>
        /// Takes a read-only list of cards and returns an array of preview card views.
        /// </summary>
        Task<IOperationResult<IBingo90PreviewCardView[]>> CreatePreviewCardViewsAsync(IReadOnlyList<IBingoCard> cards, CancellationToken token);
        Task<IOperationResult<IBadBingoCountdownView>> CreateBadBingoCountdownViewAsync(CancellationToken token);
        /// <summary>
        /// Takes a views count and returns an array of spacing views.
        /// </summary>
        Task<OperationResult<IBingo90CardSpacingView[]>> CreateCardSpacingViewsAsync(int viewsCount, CancellationToken token);
    }
}
