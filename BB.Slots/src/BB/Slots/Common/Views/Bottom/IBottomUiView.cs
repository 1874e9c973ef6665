/*
 * Scene nodes shared by the bottom UI views of both layouts: the panel, total bet text, payline
 * and bet info blocks with their texts, spins-left text, and the paytable button.
 */
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;

namespace BB.Slots.Common.Views.Bottom
{
    public interface IBottomUiView : ISlotCityView
    {
        ControlNode BottomPanel { get; }
        BitmapTextNode TotalBetText { get; }
        ControlNode PaylineInfoBlock { get; }
        BitmapTextNode PaylineInfoText { get; }
        BitmapTextNode SpinsLeftText { get; }
        ButtonNode PaytableButton { get; }
        ControlNode BetInfoBlock { get; }
        BitmapTextNode BetInfoText { get; }
    }
}
