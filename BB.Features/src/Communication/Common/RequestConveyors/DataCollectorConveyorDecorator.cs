/*
 * Conveyor decorator that hands every response to an IResponseDataCollector after the wrapped
 * conveyor has returned it. Each request variant awaits the inner call, then awaits collection,
 * and only then returns the response. Collection uses the flags from its settings wrapper and the
 * RPC method name, so a fault during collection reaches the caller. The safe and raw variants
 * collect only when there is a result with non-null Data; the plain variant passes its typed
 * response straight through. The wrapper class limits the flag sets this decorator can be built
 * with.
 */
using System;
using System.Threading.Tasks;
using ApiCommunication.API.Infra.Conveyor;
using Core.Utils;
using ApiCommunication.Network;
using System.Threading;

namespace BB.Features.Communication.Common.RequestConveyors
{
    public class DataCollectorConveyorDecorator : IRequestConveyor
    {
        private readonly IRequestConveyor _conveyor;

        private readonly IResponseDataCollector _responseDataCollector;

        private readonly DataCollectorConveyorDecoratorSettingsWrapper _settingsWrapper;

        public DataCollectorConveyorDecorator(IRequestConveyor conveyor,
            IResponseDataCollector responseDataCollector,
            DataCollectorConveyorDecoratorSettingsWrapper settingsWrapper)
        {
            _conveyor = conveyor;
            _responseDataCollector = responseDataCollector;
            _settingsWrapper = settingsWrapper;
        }

        public async Task<T> MakeRequestAsync<T>(RpcAddress rpcAddress,
            Func<object> requestDtoFactory,
            RequestExecutionParams reqParams,
            CancellationToken cancellationToken = default(CancellationToken)) where T : class
        {
            // The plain variant collects whatever the inner conveyor returned, with no null check
            // of its own.
            var response = await _conveyor.MakeRequestAsync<T>(rpcAddress, requestDtoFactory, reqParams, cancellationToken);

            await CollectDataAsync<T>(response, rpcAddress);

            return response;
        }

        public async Task<UniformResponse<T>> MakeRequestSafeAsync<T>(RpcAddress rpcAddress,
            Func<object> requestDtoFactory,
            RequestExecutionParams reqParams,
            CancellationToken cancellationToken = default(CancellationToken)) where T : class
        {
            var response = await _conveyor.MakeRequestSafeAsync<T>(rpcAddress, requestDtoFactory, reqParams, cancellationToken);

            await TryCollectDataAsync<T>(response, rpcAddress);

            return response;
        }

        public async Task<ApiResponse<T>> MakeRawRequestAsync<T>(RpcAddress rpcAddress,
            Func<object> requestDtoFactory,
            RequestExecutionParams reqParams,
            CancellationToken cancellationToken = default(CancellationToken)) where T : class
        {
            var response = await _conveyor.MakeRawRequestAsync<T>(rpcAddress, requestDtoFactory, reqParams, cancellationToken);

            // TryCollectDataAsync skips collection when GetResultSafe gives no result or the
            // result has no Data.
            await TryCollectDataAsync<T>(response.GetResultSafe(), rpcAddress);

            return response;
        }

        /// <summary>
        /// Returns an already completed task when there is nothing to collect, so every caller can
        /// await the result the same way.
        /// </summary>
        private Task TryCollectDataAsync<T>(UniformResponse<T> response, RpcAddress rpcAddress) where T : class
        {
            if (response == null || response.Data == null)
            {
                return TaskUtils.CompletedTask;
            }

            return CollectDataAsync(response.Data, rpcAddress);
        }

        /// <summary>
        /// Collects the given object using the wrapper's flag set, with the RPC method as the name.
        /// </summary>
        private Task CollectDataAsync<T>(T response, RpcAddress rpcAddress) where T : class
        {
            return _responseDataCollector.CollectAsync(response, _settingsWrapper.Settings, rpcAddress.RpcMethod);
        }
    }

    /// <summary>
    /// Carries a ResponseDataCollectorSettings flag combination; the private constructor means All
    /// and AllowedBeforeGameSession are the only instances.
    /// </summary>
    public class DataCollectorConveyorDecoratorSettingsWrapper
    {
        public readonly ResponseDataCollectorSettings Settings;

        private DataCollectorConveyorDecoratorSettingsWrapper(ResponseDataCollectorSettings settings)
        {
            Settings = settings;
        }

        /// <summary>
        /// Uses the All setting unchanged.
        /// </summary>
        public static readonly DataCollectorConveyorDecoratorSettingsWrapper All = new DataCollectorConveyorDecoratorSettingsWrapper(ResponseDataCollectorSettings.All);

        /// <summary>
        /// An explicit OR of individual collector flags: a flag added to
        /// ResponseDataCollectorSettings is not collected under this setting until it is listed
        /// below.
        /// </summary>
        public static readonly DataCollectorConveyorDecoratorSettingsWrapper AllowedBeforeGameSession =
            new DataCollectorConveyorDecoratorSettingsWrapper(
                ResponseDataCollectorSettings.CollectFeatures
                | ResponseDataCollectorSettings.CollectCityEvents
                | ResponseDataCollectorSettings.CollectSelectedCityEvents
                | ResponseDataCollectorSettings.CollectCityData
                | ResponseDataCollectorSettings.CollectQuests
                | ResponseDataCollectorSettings.CollectTimers
                | ResponseDataCollectorSettings.CollectWheelOfOffers
                | ResponseDataCollectorSettings.CollectDailyBonusWheel
                | ResponseDataCollectorSettings.CollectAccountData
                | ResponseDataCollectorSettings.CollectStamps
                | ResponseDataCollectorSettings.CollectTournaments
                | ResponseDataCollectorSettings.CollectChefTip
                | ResponseDataCollectorSettings.CollectOverridenCityLevelRewards
                | ResponseDataCollectorSettings.CollectWidgetsDecorations
                | ResponseDataCollectorSettings.CollectFtueModel
                | ResponseDataCollectorSettings.CollectTutorialSteps
                | ResponseDataCollectorSettings.CollectFacelift
                | ResponseDataCollectorSettings.CollectFasterProgressionCollections
                | ResponseDataCollectorSettings.CollectFasterProgressionStarsProgresses
                | ResponseDataCollectorSettings.CollectGradualUnlock
                | ResponseDataCollectorSettings.CollectCollectionPass);
    }
}
