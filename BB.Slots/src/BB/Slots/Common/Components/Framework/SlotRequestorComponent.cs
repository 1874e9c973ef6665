/*
 * Talks to the slot service in two ways: a loop started on component start keeps awaiting
 * slot-data updates, and the spin methods produce spin results. Each server response is converted
 * to a model and checked with IsValid. Valid models go into the shared data-models holder, and
 * invalid ones go to the error handler with one fixed code. Spin results then run through the flow
 * processors, whose non-empty outputs are stored as flow data and returned. Failure, cancellation
 * or an invalid model yields an OperationResult built with no data.
 */
using BB.Slots.Common.Data;
using BB.Slots.Common.Data.Betting;
using BB.Slots.Common.Flow.Modules.Common.Data;
using BB.Slots.Common.Flow.Modules.Common.Processors;
using BB.Slots.Common.Info;
using BB.Slots.Common.Networking;
using BB.Slots.Common.Networking.Converters.Machine;
using BB.Slots.Common.Networking.Converters.SpinResult;
using BB.Slots.Common.Networking.Models;
using BB.Slots.Common.Networking.Models.Machine;
using BB.Slots.Common.Networking.Models.SpinResult;
using BB.Slots.Common.Networking.Services;
using Core;
using Core.Utils;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace BB.Slots.Common.Components.Framework
{
    internal class SlotRequestorComponent :
        FrameworkSlotComponentBase,
        ISlotRequestor
    {
        #region Constants

        /// <summary>
        /// Error code handed to the error handler for every invalid slot-data, spin-result or
        /// machine-update model in this class.
        /// </summary>
        private const int InvalidModelErrorCode = 657;

        #endregion

        #region Private Fields

        private readonly ISlotServiceApi _slotApi;

        private readonly ISlotUserSession _slotSession;
        private readonly IBettingManager _bettingManager;

        private readonly ISlotDataModelsHolder _dataModelsHolder;
        private readonly ISlotErrorHandler _slotErrorHandler;

        private readonly ISpinWarningsHandler _warningsHandler;
        private readonly ISpinWinsCollector _spinWinsCollector;

        private readonly IFlowProcessorsProvider _processorsProvider;

        #endregion

        #region C-tor

        public SlotRequestorComponent(
            ISlotServiceApi slotApi,
            ISlotUserSession slotSession,
            IBettingManager bettingManager,
            ISlotDataModelsHolder dataModelsHolder,
            ISlotErrorHandler slotErrorHandler,
            ISpinWarningsHandler warningsHandler,
            ISpinWinsCollector spinWinsCollector,
            IFlowProcessorsProvider processorsProvider)
        {
            _slotApi = slotApi;

            _slotSession = slotSession;
            _bettingManager = bettingManager;

            _dataModelsHolder = dataModelsHolder;
            _slotErrorHandler = slotErrorHandler;

            _warningsHandler = warningsHandler;
            _spinWinsCollector = spinWinsCollector;

            _processorsProvider = processorsProvider;
        }

        #endregion

        #region Lifecycle

        /// <summary>
        /// A spin result already in the holder at initialization is run through the processors with
        /// collectWins false, so it produces flow data without reaching the wins collector.
        /// </summary>
        protected override void OnInitialize()
        {
            // handle session data
            if (_dataModelsHolder.CurrentResult != null)
            {
                ProcessData(_dataModelsHolder.CurrentResult, false);
            }
        }

        protected override async void OnStart()
        {
            // Awaiting the loop means OnStart only finishes once IsControllerAlive turns false.
            await WatchSlotDataUpdateAsync();
        }

        #endregion

        #region Slot Data Update Request

        /// <summary>
        /// Sends one awaited request per iteration for as long as the controller is alive. A
        /// response that did not complete is dropped and the next request goes out. An invalid
        /// model is reported and the loop still continues.
        /// </summary>
        private async Task WatchSlotDataUpdateAsync()
        {
            while (IsControllerAlive)
            {
                var result = await _slotApi.GetSlotDataAsync(StopToken, StopToken);

                // IsControllerAlive is checked again because the controller may have stopped
                // during the await, and a result arriving after that is ignored.
                if (IsControllerAlive && result.IsCompleted)
                {
                    var model = SlotCityModelConverter.ToModel(result.Result);
                    if (model.IsValid)
                    {
                        _slotApi.SetSlotParams(model.Machine.Info.Version);
                        _dataModelsHolder.SetNewSlotData(model);
                    }
                    else
                    {
                        _slotErrorHandler.HandleError(InvalidModelErrorCode, "Slot model is invalid.");
                    }
                }
            }
        }

        #endregion

        #region Spin Request

        /// <summary>
        /// Sends a spin for the session's city with the current bet. After validation it stores the
        /// result, runs the processors with wins collected, checks warnings, then applies any
        /// pending machine update. If that update is invalid, the result and flow data are already
        /// in the holder but the caller still gets an empty result.
        /// </summary>
        public async Task<OperationResult<IReadOnlyList<IFlowProcessorData>>> RequestSpinAsync(CancellationToken token)
        {
            var request = new SpinRequest
            {
                CityId = _slotSession.CityId
            };

            _bettingManager.AppendBetInfo(request);

            var result = await _slotApi.SpinAsync(request, token);

            // A cancelled token or an incomplete response ends with an empty result and no error
            // report.
            if (!token.IsCancellationRequested && result.IsCompleted)
            {
                var dataModel = SpinResultConverter.ToModel(result.Result);

                if (dataModel.IsValid)
                {
                    // save spin result
                    _dataModelsHolder.SetNewSpinResult(dataModel);

                    // process flow
                    var flowData = ProcessData(dataModel, true);

                    // check spin result for warnings
                    _warningsHandler.CheckForWarnings(dataModel);

                    // update session and data models
                    if (dataModel.MachineUpdate.IsMachineUpdatePending)
                    {
                        if (dataModel.MachineUpdate.Model.IsValid)
                        {
                            _slotApi.SetSlotParams(dataModel.MachineUpdate.Model.Info.Version);
                            _dataModelsHolder.SetMachineUpdate(dataModel.MachineUpdate.Model);
                        }
                        else
                        {
                            _slotErrorHandler.HandleError(InvalidModelErrorCode, "Spin result model is invalid.");

                            // cancel spin sequence
                            return new OperationResult<IReadOnlyList<IFlowProcessorData>>();
                        }
                    }

                    return new OperationResult<IReadOnlyList<IFlowProcessorData>>(flowData);
                }

                // Reached only when the converted spin result failed IsValid.
                _slotErrorHandler.HandleError(InvalidModelErrorCode, "Spin result model is invalid.");
            }

            // cancel spin sequence
            return new OperationResult<IReadOnlyList<IFlowProcessorData>>();
        }

        /// <summary>
        /// Without pending event actions, the given model is stored and processed as it is. With
        /// them, the server resolves the events and its returned spin result replaces the model.
        /// Unlike RequestSpinAsync, no warnings check or machine update happens here.
        /// </summary>
        public async Task<OperationResult<IReadOnlyList<IFlowProcessorData>>> ProcessExternalSpinResultAsync(SpinResultModel model, CancellationToken token)
        {
            SpinResultModel dataModel = model;

            if (model.Actions.HasPendingEventActions)
            {
                var spinResult = await ProcessPendingActionsAsync(token, model.Actions.PendingEventActions);
                if (spinResult.IsCancelled)
                {
                    return new OperationResult<IReadOnlyList<IFlowProcessorData>>();
                }

                dataModel = SpinResultConverter.ToModel(spinResult.Result);
                if (!dataModel.IsValid)
                {
                    _slotErrorHandler.HandleError(InvalidModelErrorCode, "Spin result model is invalid.");

                    return new OperationResult<IReadOnlyList<IFlowProcessorData>>();
                }
            }

            // save spin result
            _dataModelsHolder.SetNewSpinResult(dataModel);

            // process flow
            var flowData = ProcessData(dataModel, true);

            return new OperationResult<IReadOnlyList<IFlowProcessorData>>(flowData);
        }

        /// <summary>
        /// Process pending actions and get spin result
        /// </summary>
        private async Task<OperationResult<SpinResultDataModel>> ProcessPendingActionsAsync(CancellationToken token, ActionModel[] actions)
        {
            // The wait for the event result starts before any event is sent, so it is already
            // pending when the events go out. Events are then sent one at a time, each awaited
            // first. With three actions where the second request is cancelled, the third is never
            // sent and an empty result returns.
            var processTask = _slotApi.WaitForEventResultAsync(token);

            // process events one by one and wait for each to finish
            foreach (var action in actions)
            {
                if (token.IsCancellationRequested)
                {
                    return new OperationResult<SpinResultDataModel>();
                }

                var requestEventTask = _slotApi.ProcessEventAsync(new ProcessEventRequest
                {
                    ModuleId = action.PendingEventId
                });

                var requestEventResult = await requestEventTask;
                if (requestEventResult.IsCancelled)
                {
                    return new OperationResult<SpinResultDataModel>();
                }
            }

            var processEventResult = await processTask;
            // The awaited result is used only if the token was not cancelled meanwhile and the
            // result completed.
            return !token.IsCancellationRequested && processEventResult.IsCompleted
                ? new OperationResult<SpinResultDataModel>(processEventResult.Result)
                : new OperationResult<SpinResultDataModel>();
        }

        /// <summary>
        /// Runs processors in the provider's order and keeps each output that is not
        /// EmptyFlowProcessorData. For example, four processors of which two return empty data give
        /// a two-element array in the original order. The same array is stored in the holder and
        /// returned.
        /// </summary>
        private IReadOnlyList<IFlowProcessorData> ProcessData(SpinResultModel data, bool collectWins)
        {
            if (collectWins)
            {
                _spinWinsCollector.CollectWinData(data);
            }

            // process response
            List<IFlowProcessorData> processorsData = new List<IFlowProcessorData>();
            foreach (var processor in _processorsProvider.Processors)
            {
                var processorData = processor.ProcessData(data);
                if (processorData is EmptyFlowProcessorData)
                {
                    continue;
                }

                processorsData.Add(processorData);
            }
            // This array replaces the holder's flow data even when it is empty.
            var flowData = processorsData.ToArray();

            // update this request data
            _dataModelsHolder.SetNewFlowData(flowData);

            return flowData;
        }

        #endregion
    }
}
