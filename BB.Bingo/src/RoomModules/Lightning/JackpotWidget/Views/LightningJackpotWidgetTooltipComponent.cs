/*
 * Drives a tooltip inside a container node: one child is shown or hidden through awaitable state
 * changes, and a second child's state selects which eligibility text appears.
 */
using System.Threading.Tasks;
using BB.MonosyneExt.Utils;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;

namespace BB.Bingo.RoomModules.Lightning.JackpotWidget.Views
{
    internal class LightningJackpotWidgetTooltipComponent : ILightningJackpotWidgetTooltipComponent
    {
        private readonly IControlComponentHolder _tooltip;
        private readonly IControlComponentHolder _tooltipStateText;

        public LightningJackpotWidgetTooltipComponent(ContainerNode tooltipContainer)
        {
            // Both children are looked up once by id at construction and reused by every call.
            _tooltip = tooltipContainer.FindById<IControlComponentHolder>("tooltip");
            _tooltipStateText = tooltipContainer.FindById<IControlComponentHolder>("instructions");
        }

        public Task ShowTooltipAsync()
        {
            return _tooltip.ToStateAsync("show");
        }

        public Task HideTooltipAsync()
        {
            return _tooltip.ToStateAsync("hide");
        }

        public void ShowJackpotNotEligibleText(int minMode)
        {
            // State name embeds the mode, e.g. minMode 3 selects "disabled_3".
            _tooltipStateText.ToState("disabled_" + minMode);
        }

        public void ShowJackpotEligibleText()
        {
            _tooltipStateText.ToState("enabled");
        }

        public void ShowJackpotLockedText(int minMode)
        {
            // Same naming scheme as the not-eligible text, with a locked_ prefix.
            _tooltipStateText.ToState("locked_" + minMode);
        }
    }
}
