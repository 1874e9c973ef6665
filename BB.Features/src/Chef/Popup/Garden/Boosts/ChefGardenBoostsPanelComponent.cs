/*
 * View for the boosts panel. It raises InfoButtonClicked from "info_btn" and switches the panel
 * background between visible, invisible and an animated show state. It also plays a booster
 * tooltip that a touch dismisses. While the tooltip's show transition runs, it listens to the
 * input manager's propagating events. The first touch hides the tooltip and removes the listener,
 * and the listener is also removed when the show transition ends or on Dispose.
 */
using System;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using BB.UI;
using IControlComponentHolder = Monosyne.Scene.Components.IControlComponentHolder;
using ContainerNode = Monosyne.Scene.V3.ContainerNode;
using AbstractButtonNode = Monosyne.Scene.V3.Widgets.AbstractButtonNode;
using Action = System.Action;
using Event = Monosyne.Events.Event;
using TouchEvent = Monosyne.Events.TouchEvent;

namespace BB.Features.Chef.Popup.Garden.Boosts {
    internal class ChefGardenBoostsPanelComponent : IChefGardenBoostsPanelComponent, IDisposable {
        private readonly IControlComponentHolder _tooltip;
        private readonly InputManager _inputManager;
        private readonly IControlComponentHolder _boostsPanelStates;
        public event Action InfoButtonClicked = () => { };

        public ChefGardenBoostsPanelComponent(ContainerNode rootNode, InputManager inputManager) {
            _inputManager = inputManager;
            _tooltip = rootNode.FindByIdAndVerify<IControlComponentHolder>("booster_tooltip");
            _boostsPanelStates = rootNode.FindByIdAndVerify<IControlComponentHolder>("booster_bg_states");
            
            var infoButton = rootNode.FindByIdAndVerify<AbstractButtonNode>("info_btn");
            infoButton.Clicked += () => InfoButtonClicked();
        }

        /// <summary>
        /// Async void. The listener is removed in up to three places, and removing a delegate that
        /// is no longer attached to a C# event has no effect, so the repeats are harmless.
        /// </summary>
        public async void ShowBoostersTooltip() {
            _inputManager.PropagatingEvent += OnPropagatingEvent;
            await _tooltip.ToStateAsync("show");
            _inputManager.PropagatingEvent -= OnPropagatingEvent;
        }

        public void Dispose() {
            _inputManager.PropagatingEvent -= OnPropagatingEvent;
        }

        private void OnPropagatingEvent(Event @event) {
            // Other event types pass unnoticed; a touch anywhere hides the tooltip at once.
            if (@event is TouchEvent) {
                _tooltip.ToState("hide");
                _inputManager.PropagatingEvent -= OnPropagatingEvent;
            }
        }

        /// <summary>
        /// Switches the state immediately; Show plays the separate "show" state when a hidden panel
        /// is revealed later.
        /// </summary>
        public void SetVisibility(bool isVisible) {
            _boostsPanelStates.ToState(isVisible ? "visible" : "invisible");
        }

        public void Show() {
            _boostsPanelStates.ToState("show");
        }
    }
}
