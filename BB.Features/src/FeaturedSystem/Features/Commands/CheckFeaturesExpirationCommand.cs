/*
 * Asks the server which locally known features have expired and marks each reported id as expired
 * in the repository. The ids come from the features fetcher, and the request goes through a silent
 * network execution strategy. A response that did not complete, or that lists no ids, leaves the
 * repository untouched.
 */
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using BB.Controllers;
using BB.Features.Communication.Features;
using BB.Features.ErrorHandling;
using BB.Utils;
using Core;

namespace BB.Features.FeaturedSystem.Features.Commands
{
    public class CheckFeaturesExpirationCommand : ICheckFeaturesExpirationCommand
    {
        private readonly IFeaturesApi _featuresApi;
        private readonly IFeaturesFetcher _featuresFetcher;
        private readonly IFeaturedSystemRepository _featuredSystemRepository;
        /// <summary>
        /// Invoked once per execution to get the builder for the silent request.
        /// </summary>
        private readonly Func<INetworkExecutionStrategyBuilder> _networkExecutionStrategyBuilder;

        public CheckFeaturesExpirationCommand(IFeaturesApi featuresApi, IFeaturesFetcher featuresFetcher, IFeaturedSystemRepository featuredSystemRepository, Func<INetworkExecutionStrategyBuilder> networkExecutionStrategyBuilder)
        {
            _featuresApi = featuresApi;
            _featuresFetcher = featuresFetcher;
            _featuredSystemRepository = featuredSystemRepository;
            _networkExecutionStrategyBuilder = networkExecutionStrategyBuilder;
        }

        public async Task ExecuteAsync(IViewContext viewContext, CancellationToken cancellationToken)
        {
            // FetchAll runs here, but the Select projection is deferred until ToArray inside the
            // request delegate, so ids are projected each time the strategy invokes that delegate.
            var featureIds = _featuresFetcher.FetchAll(false).Select(x => x.Id);
            var result = await _networkExecutionStrategyBuilder()
                .ForSilentRequest(15804)
                .Build<Communication.Features.Model.ExpiredFeaturesResponse>()
                .ExecuteAsync(() => _featuresApi.CheckFeaturesExpirationAsync(featureIds.ToArray()), cancellationToken);
            // When the strategy reports the request as not completed, the command ends without
            // touching the repository.
            if (!result.IsCompleted)
            {
                return;
            }

            // A null response body and a null id array both collapse to an empty array, so the
            // check below handles both.
            var expiredFeatures = result.Result?.expiredFeatureIds ?? Array.Empty<ulong>();
            if (expiredFeatures.IsNullOrEmpty())
            {
                return;
            }

            expiredFeatures.ForEach(x => _featuredSystemRepository.Expire(x, 0));
        }
    }
}
