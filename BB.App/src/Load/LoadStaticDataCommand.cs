/*
 * Brings static data up to date through a network execution strategy that shows connection-lost or
 * error popups and retries, then initializes the language manager with English from the static
 * data repository. A caller may pass an update task started earlier, which is used on the first
 * attempt instead of starting a new one.
 */
namespace BB.App.Load
{
    using System;
    using System.Threading.Tasks;
    using BB.Controllers;
    using BB.Features.Communication.StaticData;
    using BB.Features.ErrorHandling;
    using BB.Features.StaticDataCache;

    internal class LoadStaticDataCommand : ILoadStaticDataCommand
    {
        /// <summary>
        /// Invoked once per ExecuteAsync call to get a fresh builder for the strategy chain.
        /// </summary>
        private readonly Func<INetworkExecutionStrategyBuilder> _executionStrategyBuilderFactory;

        private readonly IStaticDataFacade _staticDataFacade;
        private readonly IStaticDataRepository _staticDataRepository;


        public LoadStaticDataCommand(Func<INetworkExecutionStrategyBuilder> executionStrategyBuilderFactory,
                                     IStaticDataFacade                      staticDataFacade,
                                     IStaticDataRepository                  staticDataRepository)
        {
            this._executionStrategyBuilderFactory = executionStrategyBuilderFactory;
            this._staticDataFacade = staticDataFacade;
            this._staticDataRepository = staticDataRepository;
        }

        public async Task ExecuteAsync(Task earlyStaticDataUpdate, IViewContext viewContext,
                                       System.Threading.CancellationToken token)
        {
            var updateTask = await _executionStrategyBuilderFactory()
                                   .ShowConnectionLostPopupAndRetryIfNoInternet(viewContext, token)
                                   .ShowErrorPopupAndRetryIfRecoverableException(606, viewContext, token)
                                   .Build()
                                   .ExecuteAsync(() =>
                                   {
                                       try
                                       {
                                           return earlyStaticDataUpdate ?? _staticDataFacade.UpdateAsync(token);
                                       }
                                       finally
                                       {
                                           // Clearing the captured task means any later invocation
                                           // of this delegate, such as a retry, starts a fresh
                                           // UpdateAsync instead of returning the same early task
                                           // again.
                                           earlyStaticDataUpdate = null;
                                       }
                                   }, token);

            // Language setup runs only when the returned task has completed; otherwise this method
            // returns without initializing it.
            if (updateTask.IsCompleted)
            {
                LanguageManager.Initialize("en", _staticDataRepository);
            }
        }
    }
}
