/*
 * Reloads the dynamic config in the background and stores it as the current config, and the
 * storage then notifies its subscribers. Unlike the startup provider, it makes no attempts beyond
 * the loader's own and shows no popup. Failures are reported silently with error code 140000, and
 * the existing config stays in place.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using DynamicConfig;
using BB.Features.ErrorHandling;
using BB.Features.ErrorHandling.ErrorReporter;
using XLog;

namespace BB.App.DynamicConfig
{
    internal class DynamicConfigUpdater : IDynamicConfigUpdater
    {
        private static readonly Logger Log = LogManager.Default.GetLogger(nameof(DynamicConfigUpdater));

        private readonly ISilentErrorHandler _errorHandler;

        private readonly IDynamicConfigLoader _dynamicConfigLoader;
        private readonly IDynamicConfigUrlProvider _dynamicConfigUrlProvider;
        private readonly IUpdatableDynamicConfigStorage _dynamicConfigStorage;

        public DynamicConfigUpdater(
                                    ISilentErrorHandler errorHandler,
                                    IDynamicConfigLoader dynamicConfigLoader,
                                    IDynamicConfigUrlProvider dynamicConfigUrlProvider,
                                    IUpdatableDynamicConfigStorage dynamicConfigStorage)
        {
            _errorHandler = errorHandler;
            _dynamicConfigLoader = dynamicConfigLoader;
            _dynamicConfigUrlProvider = dynamicConfigUrlProvider;
            _dynamicConfigStorage = dynamicConfigStorage;
        }

        public async Task UpdateAsync(CancellationToken token)
        {
            Log.Info("Starting to update dynamic config");
            try
            {
                // Uses the synchronous Get, which needs no view context.
                var configUrl = _dynamicConfigUrlProvider.Get();
                var dynamicConfig = await _dynamicConfigLoader.LoadAsync(configUrl, token);
                _dynamicConfigStorage.SetDynamicConfig(dynamicConfig);
            }
            catch (OperationCanceledException) when (token.IsCancellationRequested)
            {
                Log.Info("OperationCanceledException while token cancelled");
            }
            catch (Exception e)
            {
                _errorHandler.Handle(new ReportableError(140000, "", e));
            }

            // Logged on every path, including failure and cancellation.
            Log.Info("Finished dynamic config update");
        }
    }
}
