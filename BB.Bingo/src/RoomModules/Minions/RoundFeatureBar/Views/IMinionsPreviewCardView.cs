/*
 * Extends the preview card view with a slot for a notification content view.
 */
using BB.Assets;
using BB.Bingo.RoomBasis.PreviewCards.PreviewCardsWidget.Views;

namespace BB.Bingo.RoomModules.Minions.RoundFeatureBar.Views
{
    internal interface IMinionsPreviewCardView : IPreviewCardView
    {
        void SetNotificationView(IContentView notificationView);
    }
}
