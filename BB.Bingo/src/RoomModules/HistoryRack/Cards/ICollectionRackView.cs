/*
 * Collection rack view with a cards button, show, hide and disable calls, and collected-of-total
 * progress. It also serves as a collection items table and receives city level change
 * notifications.
 */
using BB.Assets;
using BB.Features.Inventory.CollectionItems;
using BB.Features.Inventory.CollectionItems.Views;
using ContentSystem.Scenes;
using Monosyne.Scene.V3.Widgets;

namespace BB.Bingo.RoomModules.HistoryRack.Cards
{
    internal interface ICollectionRackView : IContentView, IDisposableOwner, ICollectionItemsTableView, INotifyCityLevelChanged
    {
        ButtonNode CardsBtn { get; }
        void Show();
        void Hide();
        void Disable();
        void SetCollectionProgress(int total, int collected);
    }
}
