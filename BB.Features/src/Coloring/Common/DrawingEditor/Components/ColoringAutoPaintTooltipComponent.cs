/*
 * Drives the auto-paint notification tooltip from three buttons found by id under the given root.
 * The auto-paint button shows it, and both the notification button and the close button hide it.
 * The tooltip is built over the auto_paint_notification node, looked up once as a container and
 * once as a state holder, with IsTouchAllowed as its touch filter. Dispose unhooks the three click
 * handlers and disposes the tooltip.
 */
namespace BB.Features.Coloring.Common.DrawingEditor.Components
{
    using System;
    using BB.Features.Views.Components;
    using BB.UI;
    using Monosyne;
    using Monosyne.Scene.V3;
    using Monosyne.Scene.V3.Widgets;

    public class ColoringAutoPaintTooltipComponent : IDisposable
    {
        private readonly AbstractButtonNode _showButton;
        private readonly AbstractButtonNode _hideButton;
        private readonly AbstractButtonNode _closeButton;
        private readonly ITooltipComponent _tooltipComponent;

        public ColoringAutoPaintTooltipComponent(InputManager inputManager, ContainerNode rootNode)
        {
            _showButton = rootNode.FindById<AbstractButtonNode>("btn_auto_paint");
            _hideButton = rootNode.FindById<AbstractButtonNode>("btn_notification");
            _closeButton = rootNode.FindById<AbstractButtonNode>("btn_close");
            _tooltipComponent = new TooltipComponent(
                inputManager,
                rootNode.FindById<ContainerNode>("auto_paint_notification"),
                rootNode.FindById<Monosyne.Scene.Components.IControlComponentHolder>("auto_paint_notification"),
                IsTouchAllowed,
                null,
                null,
                false);

            _showButton.Clicked += OnShowButtonClicked;
            _hideButton.Clicked += OnHideButtonClicked;
            _closeButton.Clicked += OnCloseButtonClicked;
        }

        public void Dispose()
        {
            _showButton.Clicked -= OnShowButtonClicked;
            _hideButton.Clicked -= OnHideButtonClicked;
            _closeButton.Clicked -= OnCloseButtonClicked;
            _tooltipComponent.Dispose();
        }

        /// <summary>
        /// Returns false only when the touch lands on the notification or close button; every other
        /// point, including the auto-paint button, passes.
        /// </summary>
        private bool IsTouchAllowed(Point touchPoint)
        {
            return !_hideButton.IsInPoint(touchPoint) && !_closeButton.IsInPoint(touchPoint);
        }

        private void OnShowButtonClicked()
        {
            _tooltipComponent.Show();
        }

        private void OnHideButtonClicked()
        {
            _tooltipComponent.Hide();
        }

        private void OnCloseButtonClicked()
        {
            _tooltipComponent.Hide();
        }
    }
}
