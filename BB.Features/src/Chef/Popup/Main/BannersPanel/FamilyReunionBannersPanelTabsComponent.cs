/*
 * Shows three banner-panel tooltips (mission, plant and special), each driven by its own state
 * holder found under the root node. Each show method hooks a handler to the input manager's
 * propagating events while the "show" transition is pending. A touch during that window switches
 * the tooltip to "hide" and detaches the handler. When the transition completes, the handler is
 * detached as well. Dispose detaches all three handlers in case the component is torn down while a
 * show is still pending.
 */
using System;
using System.Threading.Tasks;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using BB.UI;
using BB.UI.ModelView;
using Monosyne.Events;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;

namespace BB.Features.Chef.Popup.Main.BannersPanel {
    internal class FamilyReunionBannersPanelTabsComponent : ChefBannersPanelTabsComponent,
        IFamilyReunionBannersPanelTabsComponent {
        private readonly InputManager _inputManager;
        private readonly IControlComponentHolder _missionBasketChaseTooltipStates;
        private readonly IControlComponentHolder _plantTooltipStates;
        private readonly IControlComponentHolder _specialTooltipStates;

        public FamilyReunionBannersPanelTabsComponent(ContainerNode rootNode, InputManager inputManager) :
            base(rootNode) {
            _inputManager = inputManager;
            // The ids must match nodes in the loaded scene, because the three lookups run verified
            // in the constructor.
            _missionBasketChaseTooltipStates = rootNode.FindByIdAndVerify<IControlComponentHolder>("mission_tooltip");
            _plantTooltipStates = rootNode.FindByIdAndVerify<IControlComponentHolder>("plant_tooltip");
            _specialTooltipStates = rootNode.FindByIdAndVerify<IControlComponentHolder>("special_tooltip");
        }

        public async Task ShowMissionTooltipAsync() {
            _inputManager.PropagatingEvent += MissionTooltipOnPropagationEvent;
            // The handler stays attached only while ToStateAsync is pending. Once it returns,
            // touches no longer hide this tooltip through this component.
            await _missionBasketChaseTooltipStates.ToStateAsync("show", null);
            _inputManager.PropagatingEvent -= MissionTooltipOnPropagationEvent;
        }

        public async Task ShowPlantTooltipAsync() {
            _inputManager.PropagatingEvent += PlantTooltipOnPropagationEvent;
            await _plantTooltipStates.ToStateAsync("show", null);
            _inputManager.PropagatingEvent -= PlantTooltipOnPropagationEvent;
        }

        public async Task ShowSpecialTooltipAsync() {
            _inputManager.PropagatingEvent += SpecialTooltipOnPropagationEvent;
            await _specialTooltipStates.ToStateAsync("show", null);
            _inputManager.PropagatingEvent -= SpecialTooltipOnPropagationEvent;
        }

        /// <summary>
        /// Covers teardown during a pending show, when the awaited -= after ToStateAsync has not
        /// yet run.
        /// </summary>
        public void Dispose() {
            _inputManager.PropagatingEvent -= SpecialTooltipOnPropagationEvent;
            _inputManager.PropagatingEvent -= MissionTooltipOnPropagationEvent;
            _inputManager.PropagatingEvent -= PlantTooltipOnPropagationEvent;
        }

        private void SpecialTooltipOnPropagationEvent(Event @event) {
            // Only touch events count; any other propagating event leaves the tooltip as it is.
            if (@event is TouchEvent) {
                _specialTooltipStates.ToState("hide");
                // Detaches right away, so further touches don't send "hide" again. The later -= in
                // the show method then finds nothing to remove.
                _inputManager.PropagatingEvent -= SpecialTooltipOnPropagationEvent;
            }
        }

        private void MissionTooltipOnPropagationEvent(Event @event) {
            if (@event is TouchEvent) {
                _missionBasketChaseTooltipStates.ToState("hide");
                _inputManager.PropagatingEvent -= MissionTooltipOnPropagationEvent;
            }
        }

        private void PlantTooltipOnPropagationEvent(Event @event) {
            if (@event is TouchEvent) {
                _plantTooltipStates.ToState("hide");
                _inputManager.PropagatingEvent -= PlantTooltipOnPropagationEvent;
            }
        }
    }
}
