/*
 * Wraps the "tooltip_states" control in a tooltip component that uses the same node for both of
 * its node arguments. ShowAsync passes the duration, the node's FramePulse and the token to the
 * component and returns the component's task unchanged.
 */
using System.Threading;
using System.Threading.Tasks;
using BB.Assets;
using BB.Features.Views.Components;
using BB.MonosyneExt;
using BB.UI;
using ContentSystem;
using Monosyne.Content;
using Monosyne.Scene.V3;

namespace BB.Bingo.RoomBasis.Stats.StatsTable.Views
{
    public class MergedCityTooltipView : ContentView, IMergedCityTooltipView
    {
        private readonly ControlNode _tooltip;
        private readonly ITooltipComponent _tooltipComponent;

        public MergedCityTooltipView(ContainerNode rootNode, IHierarchicContentManager contentManager,
            InputManager inputManager)
            : base(rootNode, contentManager)
        {
            _tooltip = rootNode.FindByIdAndVerify<ControlNode>("tooltip_states");

            _tooltipComponent = new TooltipComponent(inputManager, _tooltip, _tooltip);
        }

        public Task ShowAsync(float durationInMs, CancellationToken token)
        {
            return _tooltipComponent.ShowForAsync(durationInMs, _tooltip.FramePulse, token);
        }
    }
}
