/*
 * Bottom UI scene nodes for the second layout, on top of the shared bottom view: spin, bet up and
 * down and max bet buttons, a max bet tooltip with its amount text, and an info panel.
 */
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;

namespace BB.Slots.Common.Views.Bottom.V2
{
    public interface IBottomUiV2View : IBottomUiView
    {
        ButtonNode SpinButton { get; }
        ButtonNode BetIncreaseButton { get; }
        ButtonNode BetDecreaseButton { get; }
        ButtonNode MaxBetButton { get; }
        ControlNode MaxBetTooltip { get; }
        BitmapTextNode MaxBetAmountText { get; }

        IBottomUiV2InfoPanelView InfoPanel { get; }
        /// <summary>
        /// Takes an IBottomUiV2InfoPanelView, the same type the InfoPanel property returns.
        /// </summary>
        void AttachInfoPanel(IBottomUiV2InfoPanelView panel);
    }
}
