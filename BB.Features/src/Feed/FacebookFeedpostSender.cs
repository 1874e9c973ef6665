/*
 * Sends feed posts to Facebook for the game and reports whether they all succeeded. Either
 * PostAsync overload first refuses limited Facebook accounts; the image overload also uploads the
 * picture and lets the caller build the details from the resulting URL. MakePostProcedureAsync
 * asks the feedpost API for a list of post parameters and posts each entry. For each entry it
 * fetches og:* tags from the entry's callback page and chooses an Open Graph post or a wall post.
 * WrapExceptionAsync turns failures of a single post into AppException, while the game session
 * supplies the user id and the OAuth type behind the restriction check.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading.Tasks;
using BB.Features.Communication;
using BB.Features.Communication.Authentication;
using BB.Features.Feed.Communication;
using BB.Features.Feed.Dto;
using BB.Features.Feed.Model;
using BB.Features.SocialNetwork.Facebook;
using BB.Logging;
using BB.SocialNetwork;
using BB.Utils;
using Core;
using Telrania.Http.Exceptions;
using XLog;

namespace BB.Features.Feed
{
    /// <summary>
    /// Posts feed stories to Facebook using parameters fetched from the game API and Open Graph
    /// tags read from the callback page.
    /// </summary>
    internal class FacebookFeedpostSender : IFeedpostSender
    {
        private static readonly Logger Log = LogManager.Default.GetLogger(nameof(FacebookFeedpostSender));
        /// <summary>
        /// Braces are doubled so that string.Format leaves literal JSON braces; {0} is the og:url
        /// value and {1} is the og:title value.
        /// </summary>
        private const string FacebookActionDataFormat = "[{{\"link\": \"{0}\",\"name\": \"{1}\"}}]";

        /// <summary>
        /// One Facebook service does both the staging upload of images and the final wall or Open
        /// Graph posts.
        /// </summary>
        private readonly IFacebookFeedpost _facebookFeedpost;
        private readonly IFeedpostApi _feedpostApi;
        private readonly GameSession _gameSession;
        private readonly IOpenGraphParametersProvider _openGraphParametersProvider;
        private readonly FacebookEventAggregator _facebookEventAggregator;

        public FacebookFeedpostSender(IFacebookFeedpost facebookFeedpost, IFeedpostApi feedpostApi,
            GameSession gameSession,
            IOpenGraphParametersProvider openGraphParametersProvider, FacebookEventAggregator facebookEventAggregator)
        {
            _facebookFeedpost = facebookFeedpost;
            _feedpostApi = feedpostApi;
            _gameSession = gameSession;
            _openGraphParametersProvider = openGraphParametersProvider;
            _facebookEventAggregator = facebookEventAggregator;
        }

        /// <summary>
        /// This method is not async, so a null argument throws at the call itself rather than
        /// faulting the returned task.
        /// </summary>
        public Task<bool> PostAsync(FeedpostModel details)
        {
            if (details == null)
                throw new ArgumentNullException(nameof(details));
            // Limited Facebook accounts are refused before any network call, and a restriction
            // event is raised with the matching source.
            if (CheckUsageRestricted(details.Type == FeedpostEventType.FeedPostGiftRequest
                ? FacebookUsageSource.GiftRequest
                : FacebookUsageSource.Sharing))
            {
                return Task.FromResult(false);
            }

            // Failures inside the procedure, including its AppExceptions, reach the caller through
            // the returned task.
            return MakePostProcedureAsync(details);
        }

        /// <summary>
        /// Being async, this method puts its ArgumentNullExceptions into the returned task instead
        /// of throwing at the call.
        /// </summary>
        public async Task<bool> PostAsync(Func<string, FeedpostModel> detailsFactory, Stream imageStream)
        {
            Log.Trace(LogCategory.Social, "Post with image");
            if (detailsFactory == null)
                throw new ArgumentNullException(nameof(detailsFactory));
            if (imageStream == null)
                throw new ArgumentNullException(nameof(imageStream));
            // No details exist yet at this point, so the restriction is always reported with the
            // default Sharing source, even for gift requests.
            if (CheckUsageRestricted())
            {
                return false;
            }

            // The image is uploaded first, because the details factory needs the resulting URL.
            var imageUrl = await _facebookFeedpost.PostPictureToStagingAsync(imageStream);
            // A null, empty or whitespace-only URL skips the factory and falls through to the
            // exception below.
            if (!string.IsNullOrWhiteSpace(imageUrl))
            {
                var sharingDetails = detailsFactory(imageUrl);
                // A factory that returns null is reported as an ArgumentNullException named after
                // the details, not the factory.
                if (sharingDetails == null)
                    throw new ArgumentNullException(nameof(sharingDetails));
                return await MakePostProcedureAsync(sharingDetails);
            }

            Log.Warn(LogCategory.Social, "Couldn't post image. Unknown error");
            // A blank upload URL is reported as an exception, not as a false result.
            throw new AppException("Couldn't post image. Unknown error");
        }

        private async Task<bool> MakePostProcedureAsync(FeedpostModel sharingDetails)
        {
            Log.Trace(LogCategory.Social, "MakePostProcedure: " + sharingDetails.Type);

            // An Empty type is skipped without calling the server, and the caller gets false.
            if (sharingDetails.Type == FeedpostEventType.Empty)
            {
                Log.Warn("Ignore Empty feed");
                return false;
            }

            // Parameters are requested for the post type and brag value, and the response may list
            // several posts to make.
            FeedpostParamsResponse feedpost = await _feedpostApi
                .GetFeedpostParamsAsync(sharingDetails.Type, sharingDetails.Brag, true);

            if (!feedpost.postParams.IsNullOrEmpty())
            {
                bool hasFailedPosts = false;
                // Every entry is attempted even after a failure; the result is true only if all
                // posts succeeded.
                foreach (FeedpostParamsDto feedpostParamsDto in feedpost.postParams)
                {
                    // A false result lets the loop continue, but an exception from one post ends
                    // the loop and propagates. For example, three entries where only the second
                    // returns false give false after all three are attempted.
                    bool postResult = await MakeSocialPostAsync(feedpostParamsDto);
                    if (!postResult)
                        hasFailedPosts = true;
                }

                return !hasFailedPosts;
            }

            Log.Warn("Server returned empty array");
            // An empty or null parameter list is treated as an error, not as nothing to post.
            throw new AppException("Couldn't make post. Server returned empty array");
        }

        /// <summary>
        /// The page fetch runs inside the wrapped lambda, so its failures are turned into
        /// AppException like posting failures.
        /// </summary>
        private Task<bool> MakeSocialPostAsync(FeedpostParamsDto feedpostParamsDto)
        {
            Log.Trace(LogCategory.Social | LogCategory.Network, "Posting via CallbackUrl ...");

            return WrapExceptionAsync(async () =>
            {
                // feed=1 is appended with an ampersand, so the callback URL is expected to already
                // carry a query string.
                Dictionary<string, string> properties = await _openGraphParametersProvider
                    .GetPropertiesAsync(feedpostParamsDto.callbackUrl + "&feed=1")
                    .ConfigureAwait(false);
                // Missing tags map to an empty string, so absent og:image, og:url or og:title give
                // empty fields, not null.
                Func<string, string> parametersProvider = key =>
                    properties.TryGetValue(key, out string prop) ? prop : string.Empty;

                // The Open Graph path is taken only when additionalParams exists and its
                // useOpenGraph flag is set; every other case uses the wall post.
                if (feedpostParamsDto.additionalParams != null && feedpostParamsDto.additionalParams.useOpenGraph)
                {
                    return await MakeSocialPostViaOgAsync(feedpostParamsDto, parametersProvider);
                }

                return await MakeSocialPostViaFeedDialogAsync(feedpostParamsDto, parametersProvider);
            });
        }

        /// <summary>
        /// The picture and link come from the callback page's tags, while the texts come from
        /// additionalParams. With og:url U and og:title T, Action becomes [{"link": "U","name":
        /// "T"}].
        /// </summary>
        private async Task<bool> MakeSocialPostViaFeedDialogAsync(FeedpostParamsDto feedpostParamsDto,
            Func<string, string> parametersProvider)
        {
            // This path tolerates a null additionalParams, like the Open Graph branch check
            // above.
            var message = new PostToWallMessage()
            {
                UserId = _gameSession.SocialNetworkId,
                Title = feedpostParamsDto.additionalParams?.title,
                Description = feedpostParamsDto.additionalParams?.description,
                PictureUrl = parametersProvider.Invoke("og:image"),
                LinkUrl = parametersProvider.Invoke("og:url"),
                Caption = feedpostParamsDto.additionalParams?.caption,
                Action = string.Format(
                    FacebookActionDataFormat,
                    parametersProvider.Invoke("og:url"),
                    parametersProvider.Invoke("og:title"))
            };

            // Whatever the wall post call returns is the result for this entry.
            return await _facebookFeedpost.PostToWallAsync(message).ConfigureAwait(false);
        }

        /// <summary>
        /// additionalParams and its openGraphParams are dereferenced without checks. A null
        /// openGraphParams would raise NullReferenceException, which the wrapper then turns into
        /// AppException.
        /// </summary>
        private async Task<bool> MakeSocialPostViaOgAsync(FeedpostParamsDto feedpostParamsDto,
            Func<string, string> parametersProvider)
        {
            Log.Trace(LogCategory.Social, "Posting via OG ...");

            // Callback is the callback URL as received, without the feed=1 flag that was added for
            // the tag fetch.
            var message = new PostOpenGraphMessage
            {
                Action = feedpostParamsDto.additionalParams.openGraphParams.action,
                Type = feedpostParamsDto.additionalParams.openGraphParams.@object,
                Callback = feedpostParamsDto.callbackUrl,
                Title = feedpostParamsDto.additionalParams.title,
                Description = feedpostParamsDto.additionalParams.description,
                Parameters = feedpostParamsDto.additionalParams.openGraphParams.extra_params
            };

            return await _facebookFeedpost.PostOpenGraphAsync(message).ConfigureAwait(false);
        }

        /// <summary>
        /// Normalises failures: a missing response and any unknown exception become an
        /// AppException, and an existing AppException is logged and rethrown as is.
        /// </summary>
        private async Task<bool> WrapExceptionAsync(Func<Task<bool>> taskFunc)
        {
            // Catch order matters: the specific handlers come first, so an AppException is
            // rethrown unchanged instead of being wrapped again by the general handler.
            try
            {
                return await taskFunc();
            }
            catch (NoResponseException e)
            {
                // The missing response is wrapped as the inner exception, and this path writes no
                // log entry.
                throw new AppException($"SocialPostVia failed due to No Response Exception", e);
            }
            catch (AppException e)
            {
                Log.Warn(LogCategory.Social | LogCategory.Network,
                    "Could't create social permissionless sharing. Social network error", e);
                // A bare throw keeps the original stack trace of the AppException.
                throw;
            }
            catch (Exception e)
            {
                Log.Error(LogCategory.Social | LogCategory.Network, "Get open graph data failed", e);
                // Any other exception type is logged as an error and wrapped, so callers only ever
                // see AppException from a single post.
                throw new AppException("Get open graph data failed", e);
            }
        }

        private bool CheckUsageRestricted(FacebookUsageSource source = FacebookUsageSource.Sharing)
        {
            // Only the FacebookLimited OAuth type is refused. The restriction event is raised on
            // every refused attempt.
            if (_gameSession.UserInventory.OAuthType == OAuthType.FacebookLimited)
            {
                _facebookEventAggregator.FacebookUsageRestricted.Raise(source);
                return true;
            }

            return false;
        }
    }
}
