/*
 * Shows a single mission tooltip found under the root node. While its "show" transition is
 * pending, every touch event sends it to "hide". The handler is detached when the transition
 * completes or when the component is disposed.
 */
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using BB.UI;
using BB.UI.ModelView;
using Monosyne.Events;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;

namespace BB.Features.Chef.Popup.Main.BannersPanel {
    internal class WonderlandBannersPanelTabsComponent : ChefBannersPanelTabsComponent,
        IWonderlandBannersPanelTabsComponent {
        private readonly InputManager _inputManager;
        private readonly IControlComponentHolder _missionBasketChaseTooltipStates;

        public WonderlandBannersPanelTabsComponent(ContainerNode rootNode, InputManager inputManager) : base(
            rootNode) {
            _missionBasketChaseTooltipStates =
                rootNode.FindByIdAndVerify<IControlComponentHolder>("first_mission_tooltip");
            _inputManager = inputManager;
        }

        /// <summary>
        /// Declared async void, so the caller continues as soon as the show starts and cannot
        /// observe when it finishes.
        /// </summary>
        public async void ShowMissionBasketChaseTooltip() {
            _inputManager.PropagatingEvent += OnPropagatingEvent;
            await _missionBasketChaseTooltipStates.ToStateAsync("show", null);
            _inputManager.PropagatingEvent -= OnPropagatingEvent;
        }

        public void Dispose() {
            _inputManager.PropagatingEvent -= OnPropagatingEvent;
        }

        /// <summary>
        /// Unlike a one-shot handler, this one stays attached after hiding, so every touch while
        /// the show is pending sends "hide" again.
        /// </summary>
        private void OnPropagatingEvent(Event @event) {
            if (@event is TouchEvent) {
                _missionBasketChaseTooltipStates.ToState("hide");
            }
        }
    }
}
