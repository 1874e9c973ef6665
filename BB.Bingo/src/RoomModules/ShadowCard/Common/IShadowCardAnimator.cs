/*
 * Declares an internal animator with five asynchronous operations. Each one receives the bingo
 * cards, a dictionary of collection item views keyed by int, and a cancellation token. The two
 * Flying methods also take the animation view and the preview card views. The three Applying
 * methods instead take different mixes of a shadow color, preview card views and an int-to-bool
 * predicate. Each returns a plain Task, so callers await it and get no result value.
 */
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using BB.Bingo.RoomBasis.BingoCards.Card;
using BB.Bingo.RoomBasis.PreviewCards.PreviewCardsWidget.Views;
using BB.Bingo.RoomModules.ShadowCard.Cards.Views;
using BB.Features.Inventory.CollectionItems.Views;
using Monosyne;

namespace BB.Bingo.RoomModules.ShadowCard.Common
{
    internal interface IShadowCardAnimator
    {
        /// <summary>
        /// The cards and preview views arrive as separate read-only lists, and this signature does
        /// not require them to be the same length.
        /// </summary>
        Task ShowFlyingShadowCardsAsync(IShadowCardAnimView shadowCardAnimView, 
                                        IReadOnlyList<IBingoCard> cards,
                                        IReadOnlyDictionary<int, ICollectionItemView> collectionItemsViews, 
                                        IReadOnlyList<IPreviewCardView> previewCardViews,
                                        CancellationToken token);
        
        Task ShowFlyingShadowPuzzlesAsync(IShadowCardAnimView shadowCardAnimView, 
                                          IReadOnlyList<IBingoCard> cards,
                                          IReadOnlyDictionary<int, ICollectionItemView> collectionItemsViews, 
                                          IReadOnlyList<IPreviewCardView> previewCardViews,
                                          CancellationToken token);

        /// <summary>
        /// newCollectionItemFunc is an int-to-bool callback, and int is also the key type of
        /// collectionItemsViews.
        /// </summary>
        Task ShowApplyingShadowCardsAsync(IReadOnlyList<IBingoCard> cards,
                                          IReadOnlyDictionary<int, ICollectionItemView> collectionItemsViews,
                                          Color shadowCardColor,
                                          System.Func<int, bool> newCollectionItemFunc,
                                          CancellationToken token);
        
        /// <summary>
        /// Unlike ShowApplyingShadowCardsAsync, this variant takes preview card views and no
        /// predicate.
        /// </summary>
        Task ShowApplyingShadowCardsOnPreviewAsync(IReadOnlyList<IBingoCard> cards,
                                                   IReadOnlyDictionary<int, ICollectionItemView> collectionItemsViews,
                                                   IReadOnlyList<IPreviewCardView> previewCardViews,
                                                   Color shadowCardColor,
                                                   CancellationToken token);
        
        /// <summary>
        /// Takes the preview views and the predicate but no color, the reverse of the preview card
        /// variant above.
        /// </summary>
        Task ShowApplyingShadowPuzzlesAsync(IReadOnlyList<IBingoCard> cards,
                                            IReadOnlyDictionary<int, ICollectionItemView> collectionItemsViews,
                                            IReadOnlyList<IPreviewCardView> previewCardViews,
                                            System.Func<int, bool> newCollectionItemFunc,
                                            CancellationToken token);
    }
}
