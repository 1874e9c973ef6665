/*
 * Drives the collection pass button and its tooltip in the popup. The constructor finds the
 * "button_use_pass" container, its "btn_use" button and the "pass_tooltip" node, and wraps the
 * tooltip in a TooltipComponent. SetPosition and SetState only store values. Show later picks the
 * container state from the stored position, and a click in the Disabled state toggles the tooltip
 * instead of raising OnClicked.
 */
using System;
using BB.Features.Views.Components;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using BB.UI;
using Monosyne;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;

namespace BB.Features.Inventory.CollectionItems.Description.Views.Buttons
{
    public class CollectionPassButtonComponent : ICollectionItemPopupButton
    {
        private readonly ControlNode _container;
        private readonly AbstractButtonNode _button;
        private readonly ControlNode _tooltip;

        private readonly TooltipComponent _tooltipComponent;
        
        private CollectionButtonPosition _position;
        private CollectionPassButtonState _state;

        /// <summary>
        /// Starts with an empty handler, so raising it with no subscribers does not throw.
        /// </summary>
        public event Action OnClicked = () => { };

        public CollectionPassButtonComponent(ContainerNode rootNode,
            InputManager inputManager)
        {
            _container = rootNode.FindByIdAndVerify<ControlNode>("button_use_pass");
            _button = _container.FindByIdAndVerify<AbstractButtonNode>("btn_use");
            _button.Clicked += OnButtonClicked;

            _tooltip = rootNode.FindByIdAndVerify<ControlNode>("pass_tooltip");
            // IsTouchAllowed is passed as the touch predicate; it returns false for points on the
            // button itself.
            _tooltipComponent = new TooltipComponent(inputManager, _tooltip, _tooltip,
                IsTouchAllowed);
        }

        public void SetPosition(CollectionButtonPosition position)
        {
            _position = position;
        }

        /// <summary>
        /// Only Disabled changes the visual, to "up_disabled"; other states keep the button's
        /// current visual state.
        /// </summary>
        public void SetState(CollectionPassButtonState state)
        {
            _state = state;

            if (_state == CollectionPassButtonState.Disabled)
                _button.ToState("up_disabled");
        }

        public void Show()
        {
            // Positions other than Left, Center and Right leave the container state unchanged.
            switch (_position)
            {
                case CollectionButtonPosition.Left:
                    _container.ToState("left");
                    break;

                case CollectionButtonPosition.Center:
                    _container.ToState("center");
                    break;

                case CollectionButtonPosition.Right:
                    _container.ToState("right");
                    break;
            }
        }

        public void Hide()
        {
            _tooltip.ToState("default");
            _container.ToState("default");
            _tooltipComponent.Hide();
        }

        public void Dispose()
        {
            _button.Clicked -= OnButtonClicked;
            _tooltipComponent.Dispose();
        }

        public void SetVisibility(bool isVisible)
        {
            _container.Visible = isVisible;
        }

        /// <summary>
        /// Disable, DisableClick and Enable change only the visual state, not _state, so they have
        /// no effect on click handling.
        /// </summary>
        public void Disable()
        {
            _button.ToState("disabled");
        }

        public void DisableClick()
        {
            _button.ToState("disabled_green");
        }

        public void Enable()
        {
            _button.ToState("up");
        }

        private void OnButtonClicked()
        {
            if (_state == CollectionPassButtonState.Disabled)
            {
                _tooltipComponent.Toggle();
                return;
            }

            OnClicked();
        }

        private bool IsTouchAllowed(Point touchPoint)
        {
            return !_button.IsInPoint(touchPoint);
        }
    }
}
