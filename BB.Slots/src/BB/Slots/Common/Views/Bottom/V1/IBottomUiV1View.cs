/*
 * Bottom UI scene nodes for the first layout, on top of the shared bottom view. It adds bet,
 * auto-spin, tooltip and bet tier nodes, containers for total bet, total lines, spins left and
 * bonus totals, and a spin button placeholder. It also has a ColorCorrectionNode for most tinted
 * elements, apparently so their colors can be switched. ColorDataConventionIds holds string ids
 * whose names follow these properties.
 */
using System.Collections.Generic;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;

namespace BB.Slots.Common.Views.Bottom.V1
{
    public interface IBottomUiV1View : IBottomUiView
    {
        /// <summary>
        /// The bet tooltip container; ColorDataConventionIds has BetToolipColorId and
        /// BetToolipTextColorId for the tooltip.
        /// </summary>
        ContainerNode BetTooltip { get; }
        ButtonNode BetButton { get; }
        ButtonNode AutoSpinButton { get; }
        ControlNode TotalBetContainer { get; }
        ContainerNode TotalBetBackgroundContainer { get; }
        ContainerNode TotalBetBonusContainer { get; }
        ContainerNode TotalWinBonusContainer { get; }
        BitmapTextNode TotalWinBonusText { get; }
        BitmapTextNode TotalBetBonusText { get; }
        ContainerNode TotalLinesContainer { get; }
        ContainerNode TotalLinesBackgroundContainer { get; }
        ContainerNode SpinsLeftContainer { get; }
        /// <summary>
        /// Placeholder container for a spin button; ICustomSpinButtonView is a separate view
        /// exposing one ButtonNode.
        /// </summary>
        ContainerNode SpinButtonPlaceholder { get; }

        /// <summary>
        /// Both tier dictionaries are keyed by int.
        /// </summary>
        Dictionary<int, ContainerNode> BetTierButtons { get; }
        Dictionary<int, ContainerNode> BetTierLabelContainers { get; }

        /// <summary>
        /// Color correction nodes for single elements, from the bet button down to the spins-left
        /// text.
        /// </summary>
        ColorCorrectionNode BetButtonColor { get; }
        ColorCorrectionNode AutoSpinButtonColor { get; }
        ColorCorrectionNode PaytableButtonColor { get; }
        ColorCorrectionNode TotalBetContainerColor { get; }
        ColorCorrectionNode TotalBetBackgroundContainerColor { get; }
        ColorCorrectionNode TotalBetBonusContainerColor { get; }
        ColorCorrectionNode TotalBetTextBonusColor { get; }
        ColorCorrectionNode TotalWinBonusContainerColor { get; }
        ColorCorrectionNode TotalWinTextBonusColor { get; }
        ColorCorrectionNode TotalLinesContainerColor { get; }
        ColorCorrectionNode TotalLinesBackgroundContainerColor { get; }
        ColorCorrectionNode SpinsLeftContainerColor { get; }
        ColorCorrectionNode SpinsLeftTextColor { get; }

        /// <summary>
        /// Per-tier color nodes keyed by int, the same key type as BetTierButtons.
        /// </summary>
        Dictionary<int, ColorCorrectionNode> BetTierButtonsColors { get; }
        Dictionary<int, ColorCorrectionNode> BetTierButtonTextsColors { get; }
    }
}
