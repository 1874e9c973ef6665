/*
 * Holds the immutable settings for one buy-cards-screen tutorial step: which tooltip to show,
 * which nodes to keep out of the fade, which controls to lock and where to place the sun effect.
 */
using System.Collections.Generic;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;

namespace BB.Bingo.RoomModules.FtueTutorial.BuyCardsScreen.Steps
{
    internal class FtueBcsStepConfig
    {
        public readonly FtueBcsTooltipId TooltipId;
        public readonly IReadOnlyList<ContainerNode> NodesToHighlight;
        public readonly IReadOnlyList<ControlNode> NodesToLock;
        public readonly IReadOnlyList<ButtonNode> ButtonsToLock;
        public readonly ContainerNode SunPlaceholder;

        public FtueBcsStepConfig(FtueBcsTooltipId tooltipId, IReadOnlyList<ContainerNode> nodesToHighlight = null,
            ContainerNode sunPlaceholder = null, IReadOnlyList<ControlNode> nodesToLock = null,
            IReadOnlyList<ButtonNode> buttonsToLock = null)
        {
            TooltipId = tooltipId;
            // Null lists become empty arrays, so consumers can enumerate them without null checks;
            // SunPlaceholder stays null, which means no sun effect is added.
            NodesToHighlight = nodesToHighlight ?? new ContainerNode[]{};
            SunPlaceholder = sunPlaceholder;
            NodesToLock = nodesToLock ?? new ControlNode[]{};
            ButtonsToLock = buttonsToLock ?? new ButtonNode[]{};
        }
    }
}
