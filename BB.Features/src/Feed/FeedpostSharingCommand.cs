/*
 * Entry point for sharing a feed post from a controller, with or without an image. Both
 * ExecuteAsync overloads wrap the actual send in a deferred lambda and pass it to
 * ExecuteInternalAsync. When the authenticated session supports sharing, the lambda runs through a
 * network execution strategy, and ignored or cancelled failures become false. Otherwise no post is
 * made: the ShareLogin social-login feature is started, or, when none is configured, error 16001
 * is reported and false is returned.
 */
using System;
using System.IO;
using System.Threading.Tasks;
using ApiCommunication.Exceptions;
using BB.Controllers;
using BB.Features.Communication;
using BB.Features.Communication.Authentication;
using BB.Features.ErrorHandling;
using BB.Features.ErrorHandling.ErrorReporter;
using BB.Features.FeaturedSystem;
using BB.Features.FeaturedSystem.Features.Model;
using BB.Features.FeaturedSystem.Triggering;
using BB.Features.Feed.Model;
using BB.SocialNetwork;
using BB.Utils;

namespace BB.Features.Feed
{
    /// <summary>
    /// Shares a feed post when the session allows sharing; otherwise it starts the social-login
    /// feature that is triggered by ShareLogin.
    /// </summary>
    public class FeedpostSharingCommand : IFeedpostSharingCommand
    {
        private readonly IFeedpostSender _feedpostSender;
        /// <summary>
        /// A new builder is requested from this factory for every post, inside WrapPostAsync.
        /// </summary>
        private readonly Func<INetworkExecutionStrategyBuilder> _executionStrategyBuilderFactory;
        private readonly ITriggerFeatureWithSocialLoginCommand _triggerFeatureWithSocialLoginCommand;
        private readonly AuthenticatedSession _authenticatedSession;
        private readonly IFeaturesFetcher _featuresFetcher;
        private readonly IErrorHandler _errorHandler;

        public FeedpostSharingCommand(
            IFeedpostSender feedpostSender,
            Func<INetworkExecutionStrategyBuilder> executionStrategyBuilderFactory,
            ITriggerFeatureWithSocialLoginCommand triggerFeatureWithSocialLoginCommand,
            AuthenticatedSession authenticatedSession,
            IFeaturesFetcher featuresFetcher,
            IErrorHandler errorHandler)
        {
            _feedpostSender = feedpostSender;
            _executionStrategyBuilderFactory = executionStrategyBuilderFactory;
            _triggerFeatureWithSocialLoginCommand = triggerFeatureWithSocialLoginCommand;
            _authenticatedSession = authenticatedSession;
            _featuresFetcher = featuresFetcher;
            _errorHandler = errorHandler;
        }

        /// <summary>
        /// The post is deferred in a lambda, so nothing is sent when the session cannot share.
        /// </summary>
        public Task<bool> ExecuteAsync(ControllerBase controller, FeedpostModel feedpost)
        {
            return ExecuteInternalAsync(controller, () => PostAsync(feedpost));
        }

        public Task<bool> ExecuteAsync(ControllerBase controller, Func<string, FeedpostModel> feedpostFactory,
            Stream imageStream)
        {
            return ExecuteInternalAsync(controller, () => PostWithImageAsync(feedpostFactory, imageStream));
        }

        private Task<bool> ExecuteInternalAsync(ControllerBase controller, Func<Task<bool>> post)
        {
            if (_authenticatedSession.SupportsSharing)
            {
                return WrapPostAsync(post);
            }

            // The fetched features are only checked for presence; the command below is given the
            // trigger, not this array.
            FeatureModel[] feature = System.Linq.Enumerable.ToArray(_featuresFetcher.Fetch(PredefinedTriggeringParams.ShareLogin));
            if (feature.IsNullOrEmpty())
            {
                // With no ShareLogin feature configured, the error is reported and the caller gets
                // false.
                _errorHandler.Handle(new ReportableError(
                    16001,
                    "There isn't any features with trigger ShareLogin"));
                return Task.FromResult(false);
            }

            // The login command's result becomes the caller's result, so true here does not mean a
            // post was made.
            return _triggerFeatureWithSocialLoginCommand.ExecuteAsync(controller,
                PredefinedTriggeringParams.ShareLogin,
                LoginSource.Feedpost);
        }

        /// <summary>
        /// A new strategy is built on each call and runs the deferred post with no cancellation
        /// token.
        /// </summary>
        private async Task<bool> WrapPostAsync(Func<Task<bool>> post)
        {
            // Error code 620 is handled by a no-op action and 461 is ignored, as are outdated or
            // invalid tokens and recoverable errors (reported under 16000); social network auth
            // errors cancel the post.
            var result = await _executionStrategyBuilderFactory()
                .ExecuteIf<ApiResponseException>(620,
                    _ => Task.CompletedTask, e => e.ErrorCode == 620)
                .IgnoreIf<ApiResponseException>(e => e.ErrorCode == 461)
                .IgnoreIf<SocialNetworkException>(e => e.ErrorType == SocialErrorType.OutdatedOrInvalidToken)
                .CancelIfSocialNetworkAuthException()
                .IgnoreIfRecoverableException(Errors.FeedpostSharingError)
                .Build<bool>()
                .ExecuteAsync(post, System.Threading.CancellationToken.None);
            // An ignored or cancelled execution returns false instead of throwing.
            return result.IsCompleted && result.Result;
        }

        /// <summary>
        /// Being async, this turns any synchronous throw from the sender into a faulted task that
        /// the execution strategy handles.
        /// </summary>
        private async Task<bool> PostWithImageAsync(Func<string, FeedpostModel> feedpostFactory, Stream imageStream)
        {
            return await _feedpostSender.PostAsync(feedpostFactory, imageStream);
        }

        /// <summary>
        /// The sender's PostAsync throws its null check synchronously, and this async wrapper turns
        /// that into a faulted task for the strategy.
        /// </summary>
        private async Task<bool> PostAsync(FeedpostModel feedpost)
        {
            return await _feedpostSender.PostAsync(feedpost);
        }
    }
}
