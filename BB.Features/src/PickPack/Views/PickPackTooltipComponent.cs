/*
 * Balance tooltip that extends the general tooltip with a "tooltip_tf" text field showing how many
 * points a purchase is missing. MinigameView builds one per balance tooltip node, passing the same
 * node as container and state holder. It calls SetMissingPoints before Show, so the text is set
 * before the tooltip appears.
 */
using System;
using Monosyne;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;
using BB.Features.Views.Components;
using BB.MonosyneExt;
using BB.UI;

namespace BB.Features.PickPack.Views
{
    internal class PickPackTooltipComponent : TooltipComponent
    {
        private readonly AbstractTextRendererNode _missingPointsTextNode;
        
        public PickPackTooltipComponent(InputManager inputManager, ContainerNode tooltipContainerNode, IControlComponentHolder tooltipStates, Func<Point, bool> isTouchAllowedFunc = null, bool shouldAcceptTouchOnHide = false) : base(inputManager, tooltipContainerNode, tooltipStates, isTouchAllowedFunc, shouldAcceptTouchOnHide: shouldAcceptTouchOnHide)
        {
            // The text node is searched inside this tooltip's container, so every tooltip can use
            // the same "tooltip_tf" id.
            _missingPointsTextNode = tooltipContainerNode.FindByIdAndVerify<AbstractTextRendererNode>("tooltip_tf");
        }

        public void SetMissingPoints(int missingPoints)
        {
            _missingPointsTextNode.SetText(missingPoints.ToCommaSeparatedString());
        }
    }
}
