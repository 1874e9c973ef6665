/*
 * Shows a tooltip with a cooldown timer and a tier badge for a pantry pass benefit. The
 * constructor finds the "tooltip_states" node both as a state holder and as a container, and wraps
 * them in a TooltipComponent driven by the "show" and "hide" states. SetData starts the timer at
 * the benefit's cooldown time and switches the badge. Dispose releases the timer and then the
 * tooltip.
 */
using BB.Features.Chef.Domain.Models;
using BB.Features.Views.Components;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using BB.UI;
using BB.Utils;
using Monosyne.Scene;
using Monosyne.Scene.V3;
using Monosyne.Scene.Components;

namespace BB.Features.Chef.Popup.Pantry.PantryPasses
{
    internal class ChefPantryPassesTooltipComponent : IChefPantryPassesTooltipComponent
    {
        private readonly TooltipComponent _tooltipComponent;
        private readonly TimerCountdownComponent _countdown;
        private readonly IControlComponentHolder _tierBadge;

        public ChefPantryPassesTooltipComponent(ContainerNode rootNode, InputManager inputManager)
        {
            var tooltipStates = rootNode.FindByIdAndVerify<IControlComponentHolder>("tooltip_states");
            var content = rootNode.FindByIdAndVerify<ContainerNode>("tooltip_states");

            _tooltipComponent = new TooltipComponent(
                inputManager,
                content,
                tooltipStates,
                null,
                null,
                null,
                false,
                "show",
                "hide",
                false);

            // Formats the timer with the same TimeFormatter.ToCountdown used by the benefit cell.
            _countdown = new TimerCountdownComponent(rootNode, TimeFormatter.ToCountdown);

            _tierBadge = rootNode.FindByIdAndVerify<IControlComponentHolder>("tiers");
        }

        public void ShowTooltip()
        {
            _tooltipComponent.Show();
        }

        public void SetData(ChefPantryPassBenefitModel model)
        {
            _countdown.StartTimer(model.CooldownTime);
            // The badge state uses a "type_" prefix, for example TierId 3 becomes "type_3", unlike
            // the benefit cell's "tier_" states.
            _tierBadge.ToState($"type_{model.TierId}");
        }

        public void Dispose()
        {
            _countdown.Dispose();
            _tooltipComponent.Dispose();
        }
    }
}
