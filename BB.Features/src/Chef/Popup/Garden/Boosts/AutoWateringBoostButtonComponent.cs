/*
 * Binds the auto-watering boost button to the "btn_auto_water" node under the given root, and adds
 * an elite look by moving the inherited mode states to "elite_btn".
 */
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using Monosyne.Scene.V3;

namespace BB.Features.Chef.Popup.Garden.Boosts
{
    internal class AutoWateringBoostButtonComponent : ChefGardenBoostButtonComponentBase, IAutoWateringBoostButtonComponent
    {
        public AutoWateringBoostButtonComponent(ContainerNode rootNode) : base(
            rootNode.FindByIdAndVerify<ContainerNode>("btn_auto_water"))
        {
        }
        
        public void ToEliteMode()
        {
            ModeStates.ToState("elite_btn");
        }
    }
}
