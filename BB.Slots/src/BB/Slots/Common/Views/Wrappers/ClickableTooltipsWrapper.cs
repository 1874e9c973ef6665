/*
 * Turns marked scene subtrees into click-to-open tooltips. Wrap searches each
 * "clickable_tooltip_container" for its "clickable_tooltip" control and builds one SlotTooltip
 * around it, owned by the scene. It then places a ClickableTooltipWrapperNode beside every
 * "clickable_widget" inside that container's "clickable_widget_container" nodes. All wrappers in
 * one container share that tooltip, and each opens it when its widget is pressed and released.
 */
using Monosyne.Input;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;

namespace BB.Slots.Common.Views.Wrappers
{
    internal class ClickableTooltipsWrapper : ISlotSceneNodesWrapper
    {
        private readonly AbstractTouchTranslator _touchTranslator;

        public ClickableTooltipsWrapper(AbstractTouchTranslator touchTranslator)
        {
            _touchTranslator = touchTranslator;
        }

        public void Wrap(ContainerNode scene)
        {
            var clickableTooltipsContainerNodes = scene.FindAllById<ContainerNode>("clickable_tooltip_container");
            foreach (var tooltipContainerNode in clickableTooltipsContainerNodes)
            {
                var tooltipNode = tooltipContainerNode.FindById<ControlNode>("clickable_tooltip");

                // A container without a tooltip control is skipped entirely, so none of its
                // widgets gets a wrapper.
                if (tooltipNode != null)
                {
                    var tooltip = new SlotTooltip(tooltipNode, tooltipNode.Game, _touchTranslator);
                    scene.AddOwnership(tooltip);

                    var tooltipWidgetsContainers = tooltipContainerNode.FindAllById<ContainerNode>("clickable_widget_container");

                    foreach (var tooltipWidgetsContainerNode in tooltipWidgetsContainers)
                    {
                        var tooltipWidgetNodes = tooltipWidgetsContainerNode.FindAllById<AbstractNode>("clickable_widget");
                        foreach (var tooltipWidgetNode in tooltipWidgetNodes)
                        {
                            // The wrapper goes into the widget's own parent, which may sit deeper
                            // than the widget container; the cast requires that parent to be a
                            // ContainerNode.
                            var parent = (ContainerNode)tooltipWidgetNode.Parent;
                            var proxyNode = new ClickableTooltipWrapperNode(tooltipWidgetNode, tooltip);
                            parent.AddChild(proxyNode);
                        }
                    }
                }
            }
        }
    }

    internal class ClickableTooltipWrapperNode : AbstractWidgetWrapperNode
    {
        private readonly SlotTooltip _tooltip;

        public ClickableTooltipWrapperNode(AbstractNode widget, SlotTooltip tooltip)
            : base(widget)
        {
            _tooltip = tooltip;

            TouchEvent += OnTouchEvent;
        }

        private void OnTouchEvent(WidgetNode a, Monosyne.Events.AbstractTouchEvent e)
        {
            // Every touch is accepted before any check, including the ones ignored below.
            e.Accept();

            if (!_tooltip.IsHidden)
            {
                return;
            }

            // A press sets Checked and a cancel clears it. A release shows the tooltip only if a
            // press came first with no cancel in between.
            if (e is Monosyne.Events.TouchEvent)
            {
                Checked = true;
            }
            else if (e is Monosyne.Events.CancelTouchEvent)
            {
                Checked = false;
            }
            else if (Checked && e is Monosyne.Events.UpEvent)
            {
                _tooltip.Show();
            }
        }

        protected override void HideTooltip()
        {
            if (!_tooltip.IsHidden)
            {
                _tooltip.Hide();
            }
        }
    }
}
