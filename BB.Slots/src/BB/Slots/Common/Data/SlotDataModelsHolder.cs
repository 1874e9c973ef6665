/*
 * Holds the models the slot receives: the city model, the machine model, the current and previous
 * spin results, the progressive jackpot update and the flow processor data. Slot, machine and spin
 * setters replace the stored model and raise the matching event. Slot data first refreshes the
 * feature provider, the session's city progress and the slot data collectors. Jackpot updates are
 * stored and announced in separate calls. IsNewModelPending stays set after a slot or machine
 * update until ResetPendingState clears it.
 */
using BB.Slots.Common.Flow.Modules.Common.Processors;
using BB.Slots.Common.Flow.Modules.Common.Services;
using BB.Slots.Common.Networking.Models.Jackpots;
using BB.Slots.Common.Networking.Models.Machine;
using BB.Slots.Common.Networking.Models.SpinResult;
using BB.Slots.Common.Ui;
using System;
using System.Collections.Generic;
using BB.Utils;
using Core.Utils;

namespace BB.Slots.Common.Data
{
    internal class SlotDataModelsHolder : ISlotDataModelsHolder
    {
        private readonly ISlotUserSession _session;
        private readonly ISlotFeaturesProvider _slotFeatures;
        private readonly ISpinDataUpdateCollector[] _spinDataUpdateCollectors;
        private readonly ISlotDataUpdateCollector[] _slotDataUpdateCollectors;
        private MachineModel _machine;

        /// <summary>
        /// Set by SetNewSlotData and SetMachineUpdate, and cleared only by ResetPendingState.
        /// </summary>
        public bool IsNewModelPending { get; private set; }

        public SlotCityModel SlotDataModel { get; private set; }

        public MachineModel MachineDataModel => _machine;

        public SpinResultModel CurrentResult { get; private set; }

        public SpinResultModel PreviousResult { get; private set; }

        public ProgressiveJackpotsUpdateModel ProgressiveJackpotUpdate { get; private set; }

        public IReadOnlyList<IFlowProcessorData> CurrentFlowData { get; private set; }

        /// <summary>
        /// Each event starts with a no-op handler, so it can be raised without a null check even
        /// when nothing subscribes.
        /// </summary>
        public event Action<MachineModel> MachineDataReceived = _ => { };
        public event Action<SlotCityModel> SlotDataReceived = _ => { };
        public event Action<SpinResultModel> SpinResultReceived = _ => { };
        public event Action<ProgressiveJackpotsUpdateModel> ProgressiveJackpotUpdateReceived = _ => { };

        public SlotDataModelsHolder(ISlotUserSession session, ISlotFeaturesProvider slotFeatures,
            ISpinDataUpdateCollector[] spinDataUpdateCollectors, ISlotDataUpdateCollector[] slotDataUpdateCollectors)
        {
            _session = session;
            _slotFeatures = slotFeatures;
            _spinDataUpdateCollectors = spinDataUpdateCollectors;
            _slotDataUpdateCollectors = slotDataUpdateCollectors;
            CurrentFlowData = Array<IFlowProcessorData>.Empty;
        }

        public void SetNewSpinResult(SpinResultModel model)
        {
            // The old current result moves to PreviousResult: after results A then B,
            // PreviousResult is A and CurrentResult is B.
            PreviousResult = CurrentResult;
            CurrentResult = model;
            SpinResultReceived(CurrentResult);
        }

        public void SetNewFlowData(IFlowProcessorData[] data)
        {
            // Collectors run before the property is replaced, so while they collect,
            // CurrentFlowData still holds the previous data.
            foreach (var collector in _spinDataUpdateCollectors)
                collector.Collect(data);

            CurrentFlowData = data;
        }

        public void SetNewSlotData(SlotCityModel model)
        {
            SlotDataModel = model;
            _slotFeatures.UpdateFeaturesInfo(SlotDataModel);

            // The machine model follows the city model here, but SetMachineUpdate can later
            // replace it without touching SlotDataModel.
            _machine = model.Machine;

            if (model.PlayerState.HasProgression)
                _session.SetCityProgress(model.PlayerState.Progression);

            foreach (var collector in _slotDataUpdateCollectors)
                collector.Collect(model);

            IsNewModelPending = true;

            SlotDataReceived(model);
        }

        public void SetProgressiveJackpotUpdate(ProgressiveJackpotsUpdateModel model)
        {
            ProgressiveJackpotUpdate = model;
        }

        /// <summary>
        /// Raises the event with the last stored update, which is null if
        /// SetProgressiveJackpotUpdate was never called.
        /// </summary>
        public void NotifyProgressiveJackpotUpdated()
        {
            ProgressiveJackpotUpdateReceived(ProgressiveJackpotUpdate);
        }

        public void SetMachineUpdate(MachineModel model)
        {
            _machine = model;
            IsNewModelPending = true;

            MachineDataReceived(_machine);
        }

        public void ResetPendingState()
        {
            IsNewModelPending = false;
        }
    }
}
