/*
 * Shows, hides and toggles the multiple-cook switch and reports each change through ValueChanged.
 * Clicks on the 'multi_switch' button flip the switch with an on or off animation, while Reset
 * forces it to inactive without one, and both paths raise the event. A tooltip appears on request
 * or each time the switch turns on, and it hides on the first touch the input manager propagates
 * while its state plays.
 */
using System;
using System.Threading.Tasks;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using BB.UI;
using Monosyne.Events;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;

namespace BB.Features.Chef.Popup.Main.Dish.MultipleCookSwitcher
{
    internal class ChefMultipleCookSwitcherComponent : IChefMultipleCookSwitcherComponent,
        IChefMultipleCookSwitcherAnimator
    {
        /// <summary>
        /// Starts with an empty handler, so raising the event never needs a null check.
        /// </summary>
        public event Action<bool> ValueChanged = _ => { };

        private readonly IControlComponentHolder _containerStates;
        private readonly IControlComponentHolder _toggleStates;
        private readonly IControlComponentHolder _tooltip;
        private readonly InputManager _inputManager;

        private bool _isActive;
        private bool _isShown;

        public ChefMultipleCookSwitcherComponent(ContainerNode rootNode, InputManager inputManager)
        {
            _inputManager = inputManager;
            _containerStates = rootNode.FindByIdAndVerify<IControlComponentHolder>("multi_cook_container");
            _toggleStates = rootNode.FindByIdAndVerify<IControlComponentHolder>("multi_anim");
            _tooltip = rootNode.FindByIdAndVerify<IControlComponentHolder>("multi_tooltip");

            rootNode.FindByIdAndVerify<AbstractButtonNode>("multi_switch").Clicked += Toggle;
        }

        public void Show()
        {
            if (!_isShown)
            {
                _containerStates.ToState("show");
                _isShown = true;
            }
        }

        public void Hide()
        {
            if (_isShown)
            {
                _containerStates.ToState("hide");
                _isShown = false;
            }
        }

        public Task FadeOutAsync()
        {
            // Clearing the flag before the fade lets a following Show play its 'show' state again.
            if (_isShown)
            {
                _isShown = false;
                return _containerStates.ToStateAsync("fade_out");
            }

            return Task.CompletedTask;
        }

        public void Reset()
        {
            _toggleStates.ToState("inactive");
            _isActive = false;
            ValueChanged(false);
        }

        public void ShowTooltip()
        {
            ShowTooltipInternal("show");
        }

        public void Dispose()
        {
            // Removes the touch listener in case a tooltip is still showing when the component
            // goes away.
            _inputManager.PropagatingEvent -= OnPropagatingEvent;
        }

        private void Toggle()
        {
            if (_isActive)
            {
                _toggleStates.ToState("switch_off");
                _isActive = false;
                ValueChanged(false);
            }
            else
            {
                _toggleStates.ToState("switch_on");
                _isActive = true;
                ValueChanged(true);

                ShowTooltipInternal("show_fast");
            }
        }

        private async void ShowTooltipInternal(string state)
        {
            // The listener is attached only while the tooltip state plays and is detached when it
            // ends; removing a handler that the touch handler has already removed does nothing.
            _inputManager.PropagatingEvent += OnPropagatingEvent;
            await _tooltip.ToStateAsync(state);
            _inputManager.PropagatingEvent -= OnPropagatingEvent;
        }

        private void OnPropagatingEvent(Event @event)
        {
            // Only touch events close the tooltip; every other propagating event is ignored.
            if (@event is TouchEvent)
            {
                _tooltip.ToState("hide");
                _inputManager.PropagatingEvent -= OnPropagatingEvent;
            }
        }
    }
}
