/*
 * Listens to the deep-link tracking service and reports each non-empty link in two ways. It sends
 * an ORIGIN_URL_SENT event to the event stream, then posts the URL through the user API. The post
 * runs under an execution strategy built once in the constructor. Dispose removes the
 * subscription.
 */
using System;
using System.Threading;
using BB.Execution;
using BB.Features.Composition.Infra;
using BB.Features.Communication.User;
using BB.Features.ErrorHandling;
using Core.Events;
using EventStream;
using BB.Utils;

namespace BB.Features.Analytics.DeepLink
{
    internal class DeepLinksTrackingSender : IAuthScopeInitializer, IDisposable
    {
        private readonly IDeepLinksTrackingService _deepLinksTrackingService;
        private readonly IUserApi _userApi;
        private readonly IExecutionStrategy _executionStrategy;
        private readonly IEventStream _eventStream;

        public DeepLinksTrackingSender(IDeepLinksTrackingService deepLinksTrackingService, IUserApi userApi,
            Func<INetworkExecutionStrategyBuilder> executionStrategyFactory, IEventStream eventStream)
        {
            _deepLinksTrackingService = deepLinksTrackingService;
            _userApi = userApi;
            _eventStream = eventStream;
            // Recoverable exceptions classified as Errors.SendOpenUrlError are ignored by this
            // strategy.
            _executionStrategy = executionStrategyFactory()
                .IgnoreIfRecoverableException(Errors.SendOpenUrlError)
                .Build();
            // A replay subscription, so links raised on TrackUrl before this sender existed can
            // also reach TrackDeepLink.
            _deepLinksTrackingService.TrackUrl.SubscribeWithReplay(TrackDeepLink);
        }

        /// <summary>
        /// Runs as async void from the event callback, so callers do not wait for the network send.
        /// </summary>
        private async void TrackDeepLink(string link)
        {
            if (!link.IsNullOrEmpty())
            {
                // The event-stream send is not awaited and is issued before the user API call
                // starts.
                _eventStream.SendAsync(GeneratedEvents.ORIGIN_URL_SENT(link));
                await _executionStrategy.ExecuteAsync(() => _userApi.SendOpenUrlAsync(link), CancellationToken.None);
            }
        }

        public void Dispose()
        {
            _deepLinksTrackingService.TrackUrl.Unsubscribe(TrackDeepLink);
        }
    }
}
