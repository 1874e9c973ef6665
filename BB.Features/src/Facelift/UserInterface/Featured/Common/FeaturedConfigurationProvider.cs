/*
 * Supplies the featured configuration for the Bingo city type and keeps player counts on featured
 * city models current. GetAsync fetches the dock configuration and turns it into a model through
 * the factory. UpdateCityStatsAsync asks the games-stats API about all given cities in one
 * request, runs it through a network execution strategy and writes the counts back onto the
 * models. Configuration-updated events from the underlying provider are relayed until Dispose
 * detaches the handler.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using BB.Execution;
using BB.Features.City.Models;
using BB.Features.Communication.GamesStats.Api;
using BB.Features.Communication.GamesStats.Dto;
using BB.Features.ErrorHandling;
using BB.Features.Facelift.UserInterface.Featured.Models;
using BB.Features.FeaturedDocks;
using BB.Utils;
using Core;
using Core.Utils;

namespace BB.Features.Facelift.UserInterface.Featured.Common
{
    public class FeaturedConfigurationProvider : IFeaturedConfigurationProvider
    {
        private readonly IFeaturedDocksConfigurationProvider _configurationProvider;
        private readonly IFeaturedConfigurationModelFactory _featuredConfigurationModelFactory;
        private readonly IGamesStatsApi _gamesStatsApi;
        private readonly IExecutionStrategy<GamesStatsResponse> _gamesStatsStrategy;

        /// <summary>
        /// Starting with an empty handler lets OnConfigurationUpdated invoke the event without a
        /// null check, even when nobody has subscribed.
        /// </summary>
        public event Action ConfigurationUpdated = () => { };

        public FeaturedConfigurationProvider(
            IFeaturedDocksConfigurationProvider configurationProvider,
            IFeaturedConfigurationModelFactory featuredConfigurationModelFactory,
            IGamesStatsApi gamesStatsApi,
            INetworkExecutionStrategyBuilder executionStrategyBuilder)
        {
            _configurationProvider = configurationProvider;
            _featuredConfigurationModelFactory = featuredConfigurationModelFactory;
            _gamesStatsApi = gamesStatsApi;
            _gamesStatsStrategy = executionStrategyBuilder.Build<GamesStatsResponse>();

            _configurationProvider.ConfigurationUpdated += OnConfigurationUpdated;
        }

        public async Task<OperationResult<FeaturedConfigurationModel>> GetAsync(CancellationToken token)
        {
            var configuration = await _configurationProvider
                .GetAsync(CityType.Bingo, token)
                .WithFastCancellationSafe(token);

            // A null configuration and a cancelled token both give an OperationResult built
            // without a model, so callers get no partial result.
            if (configuration == null || token.IsCancellationRequested)
            {
                return new OperationResult<FeaturedConfigurationModel>();
            }

            var configurationModel = _featuredConfigurationModelFactory.Create(configuration);
            return new OperationResult<FeaturedConfigurationModel>(configurationModel);
        }

        public async Task UpdateCityStatsAsync(
            IReadOnlyList<FeaturedCityModel> cities,
            CancellationToken token)
        {
            // An empty list returns before any network request is made.
            if (!cities.Any())
            {
                return;
            }

            var cityIds = cities
                .SelectArray(c => c.CityId);

            var externalGameStatsResponseOperation = await _gamesStatsStrategy
                .ExecuteAsync(() => _gamesStatsApi.GetStatsAsync(null, cityIds), token)
                .WithFastCancellationSafe(token);

            // On a failed or cancelled request, every city keeps its previous PlayersCount.
            if (externalGameStatsResponseOperation.IsCompleted && !token.IsCancellationRequested)
            {
                var playersCounts = externalGameStatsResponseOperation.Result.payload.gameStatsItems;

                foreach (var city in cities)
                {
                    // Each city takes the first stats item with its id, and a city missing from
                    // the response is left unchanged. For cities A and B with a response holding
                    // only A at 30 players, A is set to 30 and B stays as it was.
                    var playersCount = playersCounts.FirstOrDefault(i => i.cityId == city.CityId);
                    if (playersCount != null)
                    {
                        city.PlayersCount = playersCount.playersCount;
                    }
                }
            }
        }

        public void Dispose()
        {
            _configurationProvider.ConfigurationUpdated -= OnConfigurationUpdated;
        }

        private void OnConfigurationUpdated()
        {
            ConfigurationUpdated();
        }
    }
}
