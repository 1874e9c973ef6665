/*
 * Fetches and collects bonuses through the bonus API, each call wrapped in a network execution
 * strategy built fresh from the factory. Fetching asks only for the bonus types the feature
 * providers support and converts the DTOs to models. It hides player-tournament bonuses when
 * contests hidden mode is on and stores the resulting count in the gifts counter. Collecting
 * reports and shows server error codes; otherwise it converts rewarded SKU units to reward models
 * and lowers the gifts counter by one.
 */
using BB.Controllers;
using BB.Execution;
using BB.Features.Bonuses.Commands;
using BB.Features.Bonuses.Dto;
using BB.Features.Bonuses.Models;
using BB.Features.Bonuses.Processing;
using BB.Features.ErrorHandling;
using BB.Features.ErrorHandling.ErrorReporter;
using BB.Features.GiftCenter.Icon;
using BB.Features.Models.Rewards;
using BB.Features.PlayerTournament.Settings;
using BB.Features.Rewards.Converters;
using BB.Utils;
using Core;
using Core.Utils;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace BB.Features.Bonuses.Communication
{
    public class BonusService : IBonusService
    {
        private readonly IFeatureBonusInfoProvider[] _featureBonusInfoProviders;
        private readonly IBonusServiceApi _bonusServiceApi;
        private readonly System.Func<INetworkExecutionStrategyBuilder> _executionStrategyBuilderFactory;
        private readonly IBonusConverter _bonusConverter;
        private readonly ICollectBonusErrorHandler _collectBonusErrorHandler;
        private readonly ISilentErrorHandler _errorHandler;
        private readonly IGiftsCounterService _giftsCounterService;
        private readonly IPlayerTournamentSettings _playerTournamentSettings;

        public BonusService(
            IFeatureBonusInfoProvider[] featureBonusInfoProviders,
            IBonusServiceApi bonusServiceApi,
            System.Func<INetworkExecutionStrategyBuilder> executionStrategyBuilderFactory,
            IBonusConverter bonusConverter,
            ICollectBonusErrorHandler collectBonusErrorHandler,
            ISilentErrorHandler errorHandler,
            IGiftsCounterService giftsCounterService,
            IPlayerTournamentSettings playerTournamentSettings)
        {
            _featureBonusInfoProviders = featureBonusInfoProviders;
            _bonusServiceApi = bonusServiceApi;
            _executionStrategyBuilderFactory = executionStrategyBuilderFactory;
            _bonusConverter = bonusConverter;
            _collectBonusErrorHandler = collectBonusErrorHandler;
            _errorHandler = errorHandler;
            _giftsCounterService = giftsCounterService;
            _playerTournamentSettings = playerTournamentSettings;
        }

        public async Task<BonusModel[]> GetBonusesAsync(CancellationToken token)
        {
            // Listing uses a silent-request strategy, unlike the collect path, which shows
            // connection-lost and error popups.
            var strategy = _executionStrategyBuilderFactory()
                .ForSilentRequest(112500)
                .Build<BonusDto[]>();

            var supportedTypes = _featureBonusInfoProviders
                .SelectMany(p => p.GetSupportedTypes())
                .ToArray();

            // With no provider types, the API is not called and the counter is left untouched.
            if (supportedTypes.Length == 0)
            {
                return Array<BonusModel>.Empty;
            }

            var result = await strategy.ExecuteAsync(() => _bonusServiceApi.GetBonusesAsync(supportedTypes), token);
            // A cancelled fetch returns empty without updating the gifts counter.
            if (result.IsCancelled)
            {
                return Array<BonusModel>.Empty;
            }

            var resultBonuses = result.Result;

            // A null or empty response becomes an empty array; otherwise each DTO is converted one
            // to one.
            var bonuses = resultBonuses.IsNullOrEmpty() ? Array<BonusModel>.Empty : resultBonuses.SelectArray(b => _bonusConverter.Convert(b));

            if (_playerTournamentSettings.IsContestsHiddenModeEnabled)
            {
                bonuses = bonuses
                    .Where(b => b.BonusType != BonusType.PlayerTournament)
                    .ToArray();
            }
            
            // The count is set after filtering, e.g. five bonuses including two tournament ones
            // store three when hidden mode is on.
            _giftsCounterService.SetBonusesCount(bonuses.Length);
            return bonuses;
        }

        public async Task<IOperationResult<RewardModel[]>> CollectBonusAsync(string bonusId, IViewContext viewContext, CancellationToken token)
        {
            var strategy = _executionStrategyBuilderFactory()
                .ShowConnectionLostPopupAndRetryIfNoInternet(viewContext, token)
                .ShowErrorPopupIfRecoverableException(Errors.BonusServiceCollectError, viewContext, token)
                .Build<CollectBonusResponse>();

            var result = await strategy.ExecuteAsync(() => _bonusServiceApi.CollectBonusAsync(bonusId), token);
            if (result.IsCancelled)
            {
                return new OperationResult<RewardModel[]>();
            }

            var collectResult = result.Result;

            // A non-null code means the server refused the collect. It is reported silently, then
            // shown to the user, and the same empty result as a cancellation is returned, leaving
            // the counter unchanged.
            if (collectResult.code.HasValue)
            {
                _errorHandler.Handle(new ReportableError(Errors.BonusServiceCollectError,
                    $"Error during collecting bonus. Code {collectResult.code}"));
                
                await _collectBonusErrorHandler.HandleAsync(collectResult.code.Value, viewContext, token);
                return new OperationResult<RewardModel[]>();
            }

            // Only SKU units with Rewarded status contribute rewards; a null skuUnitResults gives
            // an empty array.
            var rewards = collectResult.skuUnitResults.ToRewardDtos().SelectArray(reward => reward.ToModel());
            // Decrements the gifts counter by one for the collected bonus.
            _giftsCounterService.AddBonuses(-1);
            return new OperationResult<RewardModel[]>(rewards);
        }
    }
}
