/*
 * Listens for featured-system token messages and exchanges each message's token for features
 * through the features API. The subscription is made in the constructor and lives until Dispose,
 * which unsubscribes and then cancels any exchange in flight. A reply with no features is logged
 * and reported to the error handler; otherwise the received feature ids are only written to the
 * trace log here.
 */
namespace BB.Features.FeaturedSystem
{
    using System;
    using System.Linq;
    using System.Threading;
    using BB.Execution;
    using BB.Features;
    using BB.Features.Communication.Features;
    using BB.Features.Composition.Infra;
    using BB.Features.ErrorHandling;
    using BB.Features.ErrorHandling.ErrorReporter;
    using BB.Features.FeaturedSystem.Dto;
    using BB.IxtalorMessaging;
    using BB.Utils;
    using XLog;

    internal class MessagingFeaturesReceiver : IAuthScopeInitializer
    {
        private const string MessageType = "FEATURED_SYSTEM_FEATURES_TOKEN";
        private static readonly Logger Log = FeaturedSystemFeature.GetLogger(nameof(MessagingFeaturesReceiver));

        private readonly IFeaturesApi _featuresApi;
        private readonly IExecutionStrategy<Communication.Features.Model.GetFeaturesByTokenResponse> _strategy;
        private readonly IErrorHandler _errorHandler;
        private readonly IDisposable _featureDeliverySubscription;
        private readonly CancellationTokenSource _disposeTokenSource;
        private readonly CancellationToken _disposeToken;

        public MessagingFeaturesReceiver(
            IIxtalorMessagingListener ixtalorMessagingListener,
            IFeaturesApi featuresApi,
            INetworkExecutionStrategyBuilder executionStrategyBuilder,
            IErrorHandler errorHandler)
        {
            this._featuresApi = featuresApi;
            // Built once and reused for every message, rather than per request.
            this._strategy =
                executionStrategyBuilder.ForSilentRequest(
                    errorCode: 15880,
                    message: "Receive messaging features failed").Build<Communication.Features.Model.GetFeaturesByTokenResponse>();
            this._errorHandler = errorHandler;
            this._disposeTokenSource = new CancellationTokenSource();
            // Cached because the source is disposed in Dispose while a pending handler still reads
            // the token afterwards.
            this._disposeToken = this._disposeTokenSource.Token;

            // Subscribing last ensures every field the handler uses is set before the first
            // message can arrive.
            this._featureDeliverySubscription = ixtalorMessagingListener.Subscribe<FeaturesTokenMessageDto>(
                type: MessageType,
                action: this.ReceiveFeaturesByToken);
        }

        public void Dispose()
        {
            // Unsubscribing first stops new messages; cancelling then ends requests already
            // running.
            this._featureDeliverySubscription.Dispose();
            this._disposeTokenSource.Cancel();
            this._disposeTokenSource.Dispose();
        }

        //  not safe cast
        private async void ReceiveFeaturesByToken(FeaturesTokenMessageDto featuresTokenMessageDto)
        {
            var token = featuresTokenMessageDto.token;
            var result = await this._strategy.ExecuteAsync(
                () => this._featuresApi.GetFeaturesByTokenAsync(token),
                this._disposeToken);

            // Checked before result.IsCancelled so a cancellation caused by disposal is logged,
            // while other cancellations return silently.
            if (this._disposeToken.IsCancellationRequested)
            {
                Log.Info($"Receiving features by token ${token} was cancelled");
                return;
            }

            if (result.IsCancelled)
            {
                return;
            }

            var featuresInfo = result.Result.features;
            // Covers both a null and an empty features list.
            if (featuresInfo.IsNullOrEmpty())
            {
                var errorMessage = "No features were received by token " + token;
                Log.Warn(errorMessage);
                this._errorHandler.Handle(new ReportableError(Errors.FeaturedSystemMessagingFeaturesNotReceivedError, errorMessage));

                return;
            }

            // Two features with ids 5 and 7 and uids a and b give "5, a;7, b".
            var featuresIds = string.Join(";", featuresInfo.Select(f => $"{f.feature_id}, {f.feature_uid}"));
            Log.Trace("Messaging features were received: " + featuresIds);
        }
    }
}
