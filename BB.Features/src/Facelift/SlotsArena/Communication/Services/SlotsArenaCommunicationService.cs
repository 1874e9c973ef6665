/*
 * Fetches the data for the slots arena grid in two steps. First it reads the grid setting through
 * the game settings service, using the data converter. Then it requests players stats for the
 * grid's city ids from the games stats API through a network execution strategy. Finally it joins
 * both into one SlotsArenaModel. A cancelled result or a cancelled token at either step returns an
 * empty OperationResult and skips everything after it, so stats are never requested when the grid
 * step fails.
 */
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using BB.Controllers;
using BB.Features.Communication.GameSettings.Services;
using BB.Features.Communication.GamesStats.Api;
using BB.Features.Communication.GamesStats.Dto;
using BB.Features.ErrorHandling;
using BB.Features.Facelift.SlotsArena.Common.Models;
using Core;

namespace BB.Features.Facelift.SlotsArena.Communication.Services
{
    public class SlotsArenaCommunicationService : ISlotsArenaCommunicationService
    {
        /// <summary>
        /// This value is sent as the type argument of every stats request.
        /// </summary>
        private const string CityType = "rotelle";

        private readonly System.Func<INetworkExecutionStrategyBuilder> _networkExecutionStrategyBuilderFactory;
        private readonly IGamesStatsApi _gamesStatsApi;
        private readonly ISlotsArenaDataConverter _slotsArenaDataConverter;
        private readonly IGameSettingsCommunicationService _gameSettingsCommunicationService;

        public SlotsArenaCommunicationService(System.Func<INetworkExecutionStrategyBuilder> networkExecutionStrategyBuilderFactory,
            IGamesStatsApi gamesStatsApi,
            ISlotsArenaDataConverter slotsArenaDataConverter,
            IGameSettingsCommunicationService gameSettingsCommunicationService)
        {
            _networkExecutionStrategyBuilderFactory = networkExecutionStrategyBuilderFactory;
            _gamesStatsApi = gamesStatsApi;
            _slotsArenaDataConverter = slotsArenaDataConverter;
            _gameSettingsCommunicationService = gameSettingsCommunicationService;
        }

        public async Task<OperationResult<SlotsArenaModel>> GetSlotsArenaGridDataAsync(IViewContext viewContext, CancellationToken cancellationToken)
        {
            var gridSettingResult = await GetGridSettingAsync(viewContext, cancellationToken);
            // The token is checked as well as the result, because a completed result can arrive
            // after cancellation was requested.
            if (gridSettingResult.IsCancelled || cancellationToken.IsCancellationRequested)
            {
                return new OperationResult<SlotsArenaModel>();
            }

            var gridModel = gridSettingResult.Result;
            // The ids are collected in grid order and passed on as they are, duplicates included.
            var cityIds = GetCityIds(gridModel);

            var statsResult = await GetStatsAsync(cityIds, cancellationToken);
            if (statsResult.IsCancelled || cancellationToken.IsCancellationRequested)
            {
                return new OperationResult<SlotsArenaModel>();
            }

            var statsResponse = statsResult.Result;
            var statsModel = _slotsArenaDataConverter.ToStatsModel(statsResponse);
            return new OperationResult<SlotsArenaModel>(CreateSlotsArenaModel(gridModel, statsModel));
        }

        private static int[] GetCityIds(SlotsArenaGridSettingModel gridSettingModel)
        {
            return gridSettingModel.CitiesModels
                .Select(m => m.CityId)
                .ToArray();
        }

        private static SlotsArenaModel CreateSlotsArenaModel(SlotsArenaGridSettingModel gridModel, SlotsArenaStatsModel statsModel)
        {
            var slotsArenaCity = gridModel.CitiesModels
                .Select(g =>
                {
                    // Stats are joined to grid entries by CityId, and the first matching stats
                    // entry is used. A city with no stats gets 0. Example: grid cities 5 and 7
                    // with stats only for 5 at 120 players give (5, 120) and (7, 0). Each grid
                    // entry scans the whole stats array.
                    var playersCount = statsModel.CityStatsModels
                        .FirstOrDefault(s => s.CityId == g.CityId)
                        ?.PlayersCount ?? 0;

                    return new SlotsArenaCityModel(g.CityId, g.Type, playersCount);
                })
                .ToArray();

            return new SlotsArenaModel(slotsArenaCity);
        }

        private Task<OperationResult<GamesStatsResponse>> GetStatsAsync(int[] cityIds, CancellationToken cancellationToken)
        {
            // A fresh strategy builder is obtained from the factory for every call, so no builder
            // is reused between requests.
            return _networkExecutionStrategyBuilderFactory
                .Invoke()
                .Build<GamesStatsResponse>()
                .ExecuteAsync(() => _gamesStatsApi.GetStatsAsync(CityType, cityIds), cancellationToken);
        }

        private Task<OperationResult<SlotsArenaGridSettingModel>> GetGridSettingAsync(IViewContext viewContext,
            CancellationToken cancellationToken)
        {
            // The converter is handed to the settings service so the raw setting arrives already
            // turned into the grid model.
            return _gameSettingsCommunicationService.GetSettingAsync<SlotsArenaGridSettingModel>(
                _slotsArenaDataConverter, viewContext, cancellationToken);
        }
    }
}
