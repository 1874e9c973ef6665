/*
 * Queues and processes incoming deep links. Unless the game state says to ignore external input,
 * each link raised on the shared storage becomes link info from every parser that accepts it.
 * ProcessLinksAsync later drains the queue by priority, offering each entry to the processors in
 * turn. A semaphore lets only one processing pass run at a time, and Dispose removes the
 * subscription made in the constructor.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using BB.Controllers;
using BB.Features.GameStates;
using BB.Utils;
using Core.Http;

namespace BB.Features.DeepLinks.Common
{
    internal class DeepLinksHandler : IDeepLinksHandler, IDisposable
    {
        private readonly DeepLinksStorage _deepLinksStorage;
        private readonly IDeepLinkParser[] _appLinksParsers;
        private readonly IGameStateManager _gameStateManager;
        private readonly IDeepLinkProcessor[] _deepLinkProcessors;
        private static readonly XLog.Logger Log = XLog.LogManager.Default.GetLogger(nameof(DeepLinksHandler));
        /// <summary>
        /// Shared between the receive callback, which appends entries, and the processing pass,
        /// which removes both handled and unhandled entries.
        /// </summary>
        internal List<DeepLinkInfoBase> DeepLinksQueue { get; } = new List<DeepLinkInfoBase>();
        private readonly SemaphoreSlim _semaphore = new SemaphoreSlim(1);
        public event Action<string> DeepLinkReceived = _ => { };

        public DeepLinksHandler(DeepLinksStorage deepLinksStorage,
                                IDeepLinkParser[] appLinksParsers,
                                IGameStateManager gameStateManager,
                                IDeepLinkProcessor[] deepLinkProcessors)
        {
            _deepLinksStorage = deepLinksStorage;
            _appLinksParsers = appLinksParsers;
            _gameStateManager = gameStateManager;
            _deepLinkProcessors = deepLinkProcessors;
            _deepLinksStorage.AddDeepLink.SubscribeWithReplay(OnDeepLinkReceived);
        }

        public bool IsQueueEmpty => !DeepLinksQueue.Any();

        public async Task ProcessLinksAsync(ControllerBase controller)
        {
            await _semaphore.WaitAsync(CancellationToken.None);
            try
            {
                // OrderByDescending buffers the whole queue on first enumeration, so removing
                // entries below does not disturb the loop. Links appended during an await fall
                // outside this snapshot and wait for the next pass. Entries with equal priority
                // keep their arrival order.
                var sortedByPriority = DeepLinksQueue.OrderByDescending(x => x.HandlingPriority);

                foreach (DeepLinkInfoBase handlingInfo in sortedByPriority)
                {
                    if (controller.StopToken.IsCancellationRequested)
                    {
                        // Stopping here leaves the current entry and all later ones in the queue
                        // for a future pass.
                        return;
                    }

                    foreach (IDeepLinkProcessor deepLinkProcessor in _deepLinkProcessors)
                    {
                        bool wasHandled = await deepLinkProcessor.HandleAsync(controller, handlingInfo);
                        if (wasHandled)
                        {
                            break;
                        }
                    }

                    // Removed even when no processor handled it, so an unrecognised entry is not
                    // retried.
                    DeepLinksQueue.Remove(handlingInfo);
                }
            }
            finally
            {
                _semaphore.Release();
            }
        }

        private void OnDeepLinkReceived(string link)
        {
            if (_gameStateManager.CurrentState == GameStates.GameState.IgnoreExternalInput)
            {
                return;
            }

            Log.Info($"Append deeplink `{link}`");
            // The query is parsed first; ParseQueryString unescapes each key and value after splitting,
            // so parsers receive decoded values.
            var queryParams = new ReadOnlyDictionary<string, string>(UriUtil.ParseQueryString(link, false));
            var appendToQueue = false;
            foreach (IDeepLinkParser appLinkParser in _appLinksParsers)
            {
                // Every parser that accepts the link adds its own result, so one link can yield
                // several queue entries, while DeepLinkReceived is raised at most once.
                if (appLinkParser.TryParse(queryParams, out var parsedResult))
                {
                    appendToQueue = true;
                    DeepLinksQueue.Add(parsedResult);
                }
            }

            if (appendToQueue)
            {
                DeepLinkReceived(link);
            }
        }

        public void Dispose()
        {
            _deepLinksStorage.AddDeepLink.Unsubscribe(OnDeepLinkReceived);
        }
    }
}
