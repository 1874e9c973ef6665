/*
 * Returns the invite-friends link from the link tracker when the feature is enabled, otherwise the
 * configured default link. The default is also used when the API call does not complete. Both
 * public methods run the API call through a network execution strategy whose exception handler
 * logs a warning, with its own error code and message for each method. The notify method sends the
 * same link request and ignores the response.
 */
using System;
using BB.Execution;
using BB.Features.ErrorHandling;
using System.Threading.Tasks;
using Core;
using Core.Utils;
using XLog;

namespace BB.Features.LinkTrackerService
{
    internal class LinkTrackerService : ILinkTrackerService
    {
        private static readonly Logger Log = LogManager.Default.GetLogger("LinkTrackerService");
        private readonly string _defaultLink;
        private readonly Func<INetworkExecutionStrategyBuilder> _executionStrategyBuilderFactory;
        private readonly ILinkTrackerApi _linkTrackerApi;

        public LinkTrackerService(
            ILinkTrackerApi linkTrackerApi,
            ILinkTrackerSettings linkTrackerSettings,
            Func<INetworkExecutionStrategyBuilder> executionStrategyBuilderFactory
        )
        {
            _linkTrackerApi = linkTrackerApi;
            _defaultLink = linkTrackerSettings.DefaultInviteFriendsLink;
            _executionStrategyBuilderFactory = executionStrategyBuilderFactory;
            Enabled = linkTrackerSettings.Enabled;
        }

        
        /// <summary>
        /// Set once from the settings in the constructor.
        /// </summary>
        public bool Enabled { get; }

        public async Task<string> GetInviteFriendsLinkAsync(InviteChannelType inviteChannelType, string[] acceptorsIds)
        {
            // Stays the default when the feature is disabled or when the operation does not
            // complete.
            var link = _defaultLink;

            if (Enabled)
            {
                var operationResult = await BuildExecutionStrategy(36000, "Receiving link from LinkTracker to invite friends failed. Using the default link.")
                    .ExecuteAsync(() => _linkTrackerApi.GetInviteFriendsLinkAsync(inviteChannelType, acceptorsIds));

                if (operationResult.IsCompleted)
                {
                    link = operationResult.Result.link;
                }
            }

            return link;
        }

        /// <summary>
        /// As an async void method, callers can't await it or observe its outcome; it sends the
        /// same request as GetInviteFriendsLinkAsync and discards the response.
        /// </summary>
        public async void NotifyInviteFriendsOccurred(InviteChannelType inviteChannelType, string[] acceptorsIds)
        {
            if (Enabled)
            {
                await BuildExecutionStrategy(36001, "Notify LinkTracker about invited friends failed.")
                    .ExecuteAsync(() => _linkTrackerApi.GetInviteFriendsLinkAsync(inviteChannelType, acceptorsIds));
            }
        }

        /// <summary>
        /// Builds a new strategy for each call from the factory; on any exception the handler logs
        /// errorMessage as a warning, and errorCode and the same message are also passed to
        /// ExecuteIf.
        /// </summary>
        private IExecutionStrategy<GetInviteFriendsLinkResponse> BuildExecutionStrategy(int errorCode, string errorMessage)
        {
            return _executionStrategyBuilderFactory.Invoke()
                .ExecuteIf<Exception>(errorCode, _ =>
                {
                    Log.Warn(errorMessage);
                    return Task.CompletedTask;
                }, message: errorMessage)
                .Build<GetInviteFriendsLinkResponse>();
        }
    }
}
