/*
 * Watering multiplier boost button: the base button logic rooted at the "btn_2x" node, so the base
 * looks for its timer, states and button inside that subtree.
 */
using BB.Features.Resources;
using BB.MonosyneExt;
using ContainerNode = Monosyne.Scene.V3.ContainerNode;

namespace BB.Features.Chef.Popup.Garden.Boosts {
    internal class WateringMultiplierBoostButtonComponent : ChefGardenBoostButtonComponentBase, IWateringMultiplierBoostButtonComponent {
        public WateringMultiplierBoostButtonComponent(ContainerNode rootNode) : 
            base(rootNode.FindByIdAndVerify<ContainerNode>("btn_2x")) {
        }
    }
}
