/*
 * Declares holders for the slot's machine and city models, current and previous spin results,
 * progressive jackpot updates and current flow data, with a setter for each and events for
 * received models. IsNewModelPending and ResetPendingState expose a pending flag. Storing a
 * jackpot update and announcing it are separate calls.
 */
using BB.Slots.Common.Flow.Modules.Common.Processors;
using BB.Slots.Common.Networking.Models.Jackpots;
using BB.Slots.Common.Networking.Models.Machine;
using BB.Slots.Common.Networking.Models.SpinResult;
using System;
using System.Collections.Generic;

namespace BB.Slots.Common.Data
{
    internal interface ISlotDataModelsHolder
    {
        event Action<MachineModel> MachineDataReceived;
        event Action<SlotCityModel> SlotDataReceived;
        event Action<SpinResultModel> SpinResultReceived;
        event Action<ProgressiveJackpotsUpdateModel> ProgressiveJackpotUpdateReceived;

        bool IsNewModelPending { get; }
        SlotCityModel SlotDataModel { get; }
        MachineModel MachineDataModel { get; }
        SpinResultModel CurrentResult { get; }
        SpinResultModel PreviousResult { get; }
        ProgressiveJackpotsUpdateModel ProgressiveJackpotUpdate { get; }
        IReadOnlyList<IFlowProcessorData> CurrentFlowData { get; }
        
        void SetNewSpinResult(SpinResultModel model);
        void SetNewFlowData(IFlowProcessorData[] data);
        void SetNewSlotData(SlotCityModel model);
        void SetProgressiveJackpotUpdate(ProgressiveJackpotsUpdateModel model);
        void NotifyProgressiveJackpotUpdated();
        void SetMachineUpdate(MachineModel model);
        void ResetPendingState();
    }
}
