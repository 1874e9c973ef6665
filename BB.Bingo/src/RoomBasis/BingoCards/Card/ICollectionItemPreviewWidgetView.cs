/*
 * Declares a preview widget that hosts a collection item view under its Target container and can
 * be shown, hidden or given a new badge.
 */
using ContentSystem.Scenes;
using BB.Assets;
using Monosyne.Scene.V3;

namespace BB.Bingo.RoomBasis.BingoCards.Card;

public interface ICollectionItemPreviewWidgetView : IContentView, IDisposableOwner {
    ContainerNode Target { get; }

    void SetCollectionItemView(IContentView collectionItemView);

    void Show();
    void Hide();
    void ShowNewBadge();
}
