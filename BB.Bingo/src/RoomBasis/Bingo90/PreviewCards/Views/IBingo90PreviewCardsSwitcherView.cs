/*
 * Preview cards switcher that also plays a shadow card animation.
 */
using BB.Bingo.RoomBasis.PreviewCards.PreviewCardsWidget.Views;

namespace BB.Bingo.RoomBasis.Bingo90.PreviewCards.Views
{
    internal interface IBingo90PreviewCardsSwitcherView : IPreviewCardsSwitcherView
    {
        void ShowShadowCardAnimation();
    }
}
