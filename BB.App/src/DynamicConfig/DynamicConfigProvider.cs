/*
 * Produces the startup dynamic config: it gets the config URL, then loads it repeatedly until a
 * load succeeds or is cancelled. Each failure is shown through an error popup, and the loop then
 * tries again, so the method returns either a config or null on cancellation. A successful load is
 * stored as the initial config, which takes effect only the first time, and as the current
 * updatable config. It also sends a CONFIG_LOADED event carrying the config's "commit" value.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using DynamicConfig;
using BB.Controllers;
using BB.Features.ErrorHandling;
using BB.Features.ErrorHandling.ErrorReporter;
using EventStream;
using XLog;

namespace BB.App.DynamicConfig
{
    internal class DynamicConfigProvider : IDynamicConfigProvider
    {
        private static readonly Logger Log = LogManager.Default.GetLogger(nameof(DynamicConfigProvider));

        private readonly IDynamicConfigLoader _dynamicConfigLoader;
        private readonly IErrorHandler _errorHandler;
        private readonly IEventStream _eventStream;
        private readonly IDynamicConfigUrlProvider _dynamicConfigUrlProvider;
        private readonly IUpdatableDynamicConfigStorage _updatableDynamicConfigStorage;
        private readonly IInitialDynamicConfigSetter _initialDynamicConfigSetter;

        public DynamicConfigProvider(IDynamicConfigLoader dynamicConfigLoader,
                                     IErrorHandler errorHandler,
                                     IEventStream eventStream,
                                     IDynamicConfigUrlProvider dynamicConfigUrlProvider,
                                     IUpdatableDynamicConfigStorage updatableDynamicConfigStorage,
                                     IInitialDynamicConfigSetter initialDynamicConfigSetter)
        {
            _dynamicConfigLoader = dynamicConfigLoader;
            _errorHandler = errorHandler;
            _eventStream = eventStream;
            _dynamicConfigUrlProvider = dynamicConfigUrlProvider;
            _updatableDynamicConfigStorage = updatableDynamicConfigStorage;
            _initialDynamicConfigSetter = initialDynamicConfigSetter;
        }

        public async Task<IDynamicConfig> GetAsync(IViewContext viewContext, CancellationToken cancellationToken)
        {
            string configUrl = await _dynamicConfigUrlProvider.GetAsync(viewContext, cancellationToken);

            // Cancellation during URL lookup returns null instead of throwing, so callers must
            // handle a null config.
            if (cancellationToken.IsCancellationRequested)
            {
                return null;
            }

            // There is no limit here: each LoadAsync call already makes up to five download
            // attempts, and after a failure the loop awaits the error popup before calling
            // LoadAsync again.
            while (true)
            {
                try
                {
                    IDynamicConfig dynamicConfig = await _dynamicConfigLoader.LoadAsync(configUrl, cancellationToken);
                    // SetOnce keeps only the first config ever stored, while the updatable storage
                    // is replaced every time, which raises its update event.
                    _initialDynamicConfigSetter.SetOnce(dynamicConfig);
                    _updatableDynamicConfigStorage.SetDynamicConfig(dynamicConfig);
                    _eventStream.SendAsync(GeneratedEvents.CONFIG_LOADED(dynamicConfig.Get<string>("commit")));
                    return dynamicConfig;
                }
                catch (OperationCanceledException)
                {
                    Log.Info("Dynamic config loading is canceled");
                    return null;
                }
                catch (Exception e)
                {
                    Log.Info("Dynamic config loading is failed", e);
                    await _errorHandler.HandleWithErrorPopupAsync(new ReportableError(19200, "", e), viewContext, cancellationToken);
                }
            }
        }
    }
}
