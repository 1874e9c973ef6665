/*
 * Turns the same tooltip markup used for click tooltips into hover tooltips driven by control
 * states. Wrap finds each container's "clickable_tooltip" holder and adds a
 * HoverableTooltipWrapperNode beside every "clickable_widget" in that container's widget
 * containers. All wrappers in one container share the holder. Each wrapper switches the holder to
 * "show" on hover-in and to "hide" on hover-out, and tracks visibility itself in _isHidden.
 */
using BB.MonosyneExt.Utils;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;

namespace BB.Slots.Common.Views.Wrappers
{
    internal class HoverableTooltipsWrapper : ISlotSceneNodesWrapper
    {
        public void Wrap(ContainerNode scene)
        {
            var clickableTooltipsContainerNodes = scene.FindAllById<ContainerNode>("clickable_tooltip_container");
            foreach (var tooltipContainerNode in clickableTooltipsContainerNodes)
            {
                var control = (AbstractNode)tooltipContainerNode;
                var tooltip = control.FindById<IControlComponentHolder>("clickable_tooltip");
                var tooltipWidgetsContainers = control.FindAllById<ContainerNode>("clickable_widget_container");

                foreach (var tooltipWidgetsContainerNode in tooltipWidgetsContainers)
                {
                    var tooltipWidgetNodes = tooltipWidgetsContainerNode.FindAllById<AbstractNode>("clickable_widget");
                    foreach (var tooltipWidgetNode in tooltipWidgetNodes)
                    {
                        var parent = (ContainerNode)tooltipWidgetNode.Parent;
                        var proxyNode = new HoverableTooltipWrapperNode(tooltipWidgetNode, tooltip);
                        parent.AddChild(proxyNode);
                    }
                }
            }
        }
    }

    internal class HoverableTooltipWrapperNode : AbstractWidgetWrapperNode
    {
        private readonly IControlComponentHolder _tooltip;
        /// <summary>
        /// This is the wrapper's own record of visibility and starts as true. It keeps repeated
        /// hover events from resending the same state.
        /// </summary>
        private bool _isHidden;

        public HoverableTooltipWrapperNode(AbstractNode widget, IControlComponentHolder tooltip)
            : base(widget)
        {
            _tooltip = tooltip;
            EventOccured += OnEventOccured;
            TouchEvent += OnTouchEvent;
            _isHidden = true;
        }

        private void OnEventOccured(WidgetNode a, Monosyne.Events.Event e)
        {
            if (e is Monosyne.Events.HoverEvent hoverEvent)
            {
                // A hover-in while the tooltip is already shown takes neither branch and is left
                // unaccepted. A hover-out always reaches HideTooltip, which does nothing if the
                // tooltip is already hidden.
                if (_isHidden && hoverEvent.Hover)
                {
                    hoverEvent.Accept();
                    _tooltip.ToState("show");
                    _isHidden = false;
                }
                else if (!hoverEvent.Hover)
                {
                    HideTooltip();
                }
            }
        }

        private void OnTouchEvent(WidgetNode a, Monosyne.Events.AbstractTouchEvent e)
        {
            // Touches are accepted but never change the tooltip.
            e.Accept();
        }

        protected override void HideTooltip()
        {
            if (!_isHidden)
            {
                _tooltip.ToState("hide");
                _isHidden = true;
            }
        }
    }
}
