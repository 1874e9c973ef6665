/*
 * Declares the view for an achieved collection item: it receives the item view and the collection
 * type, and can be shown, with or without a new badge.
 */
using BB.Features.City.Models;
using BB.Features.Inventory.CollectionItems.Views;

// ReSharper disable once CheckNamespace
namespace BB.Bingo.RoomBasis.BingoCards.Card;

public interface ICollectionItemAchievedView : Assets.IContentView {
    void SetCollectionView(ICollectionItemView collectionView);
    void SetViewType(CollectionType collectionType);
    void Show();
    void ShowNewBadge();
}
