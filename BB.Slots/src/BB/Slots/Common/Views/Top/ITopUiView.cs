/*
 * Top UI scene nodes shared by layouts: the top and collection panels, the open collection button,
 * collection state and balance texts, and the buy coins button.
 */
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;

namespace BB.Slots.Common.Views.Top
{
    public interface ITopUiView : ISlotCityView
    {
        ControlNode TopPanel { get; }
        ControlNode CollectionPanel { get; }

        ButtonNode OpenCollectionButton { get; }
        BitmapTextNode CollectionStateText { get; }
        BitmapTextNode BalanceText { get; }
        ButtonNode BuyCoinsButton { get; }
    }
}
