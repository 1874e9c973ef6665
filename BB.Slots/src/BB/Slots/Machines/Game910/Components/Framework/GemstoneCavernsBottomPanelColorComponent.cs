/*
 * Moves the bottom panel's color node to a state named after the active bonus spin type. It does
 * this whenever bonus spins start, and once at start if bonus spins are already active. OnStart
 * subscribes the handler to the aggregator's BonusSpinsStarted event and OnStop unsubscribes it,
 * so updates happen only between those two calls. Each update ends by raising PanelUiStateChanged.
 */
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;

using BB.Assets;
using BB.MonosyneExt.Utils;
using BB.Slots.Common.Data;
using BB.Slots.Common.Flow;
using BB.Slots.Common.Flow.Modules.BonusSpin.Data;
using BB.Slots.Common.Info;

namespace BB.Slots.Machines.Game910.Components.Framework
{
    internal class GemstoneCavernsBottomPanelColorComponent : FrameworkSlotComponentBase
    {
        private readonly ISlotScenesProvider _slotScenesProvider;
        private readonly ISlotStateProvider _slotStateProvider;
        private readonly MachineEventsAggregator _aggregator;
        private readonly ISlotDataModelsHolder _dataModelsHolder;

        public GemstoneCavernsBottomPanelColorComponent(
            ISlotScenesProvider slotScenesProvider,
            ISlotStateProvider slotStateProvider,
            MachineEventsAggregator aggregator,
            ISlotDataModelsHolder dataModelsHolder)
        {
            _slotScenesProvider = slotScenesProvider;
            _slotStateProvider = slotStateProvider;
            _aggregator = aggregator;
            _dataModelsHolder = dataModelsHolder;
        }

        protected override void OnStart()
        {
            _aggregator.BonusSpinsStarted.Subscribe(UpdateBottomPanelColor);

            // Without this check, a component started while bonus spins already run would keep its
            // old color until the next BonusSpinsStarted event.
            if (_slotStateProvider.BonusSpins.IsActive)
            {
                UpdateBottomPanelColor();
            }
        }

        protected override void OnStop()
        {
            _aggregator.BonusSpinsStarted.Unsubscribe(UpdateBottomPanelColor);
        }

        /// <summary>
        /// Runs fire-and-forget from the event, and PanelUiStateChanged is raised only after the
        /// state transition has been awaited.
        /// </summary>
        private async void UpdateBottomPanelColor()
        {
            var firstOfTypeOrDefault = _dataModelsHolder.CurrentFlowData.GetFirstOfTypeOrDefault<BonusSpinResultData>();
            // With no BonusSpinResultData in the current flow data, the type is -1 and the state
            // name becomes "st-1". A bonus spin type of 2 gives "st2".
            var activeBonusSpinType = firstOfTypeOrDefault != null ? firstOfTypeOrDefault.BonusSpinType : -1;
            var stateName = $"st{activeBonusSpinType}";
            var colorNode = (ControlNode)((IContentView)_slotScenesProvider.ColorData).Content;
            // A state name the node lacks is skipped without error, but PanelUiStateChanged is
            // still raised below.
            if (colorNode.HasState(stateName))
            {
                await colorNode.ToStateAsync(stateName);
            }

            _aggregator.PanelUiStateChanged.Raise();
        }
    }
}
