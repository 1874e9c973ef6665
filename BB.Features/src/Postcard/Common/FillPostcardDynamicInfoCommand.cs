/*
 * Fetches server-side postcard data for a city and writes it into the postcard content: a feature
 * badge, the total player count and the tier rewards. ExecuteAsync runs one silent request through
 * a freshly built execution strategy, then applies these steps in that order. Only the rewards
 * step is awaited, and it receives the token. The badge comes from the response's own style UI or,
 * when that is absent, from the game feature providers.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using BB.Features.ErrorHandling;
using BB.Features.Models.Rewards;
using BB.Features.Postcard.Badges;
using BB.Features.Postcard.Communication;
using BB.Features.Rewards.Command;
using BB.Features.Rewards.Converters;
using BB.Features.StyleUi;
using BB.Features.StyleUi.Common.Dto;
using BB.Utils;
using Core;

namespace BB.Features.Postcard.Common
{
    internal class FillPostcardDynamicInfoCommand : IFillPostcardDynamicInfoCommand
    {
        private readonly Func<INetworkExecutionStrategyBuilder> _networkExecutionStrategyBuilderFactory;
        private readonly IPostcardApi _postcardApi;
        private readonly IStyleUiViewFactory _styleUiViewFactory;
        private readonly IStyleUiConverter _styleUiConverter;
        private readonly IRewardConverter _rewardConverter;
        private readonly ISetupRewardsComponentCommand _setupRewardsComponentCommand;
        private readonly IGameFeaturePostCardInfoProvider _gameFeaturePostCardInfoProvider;

        public FillPostcardDynamicInfoCommand(Func<INetworkExecutionStrategyBuilder> networkExecutionStrategyBuilderFactory,
            IPostcardApi postcardApi, IStyleUiViewFactory styleUiViewFactory, IStyleUiConverter styleUiConverter, IRewardConverter rewardConverter, ISetupRewardsComponentCommand setupRewardsComponentCommand, IGameFeaturePostCardInfoProvider gameFeaturePostCardInfoProvider)
        {
            _networkExecutionStrategyBuilderFactory = networkExecutionStrategyBuilderFactory;
            _postcardApi = postcardApi;
            _styleUiViewFactory = styleUiViewFactory;
            _styleUiConverter = styleUiConverter;
            _rewardConverter = rewardConverter;
            _setupRewardsComponentCommand = setupRewardsComponentCommand;
            _gameFeaturePostCardInfoProvider = gameFeaturePostCardInfoProvider;
        }

        public async Task<IOperationResult> ExecuteAsync(IPostcardContent postcardContent, CancellationToken cancellationToken)
        {
            // A new strategy builder is taken from the factory on every call. The request is
            // passed as a lambda capturing the city id, so the strategy decides when GetDataAsync
            // runs; 16500 is passed to ForSilentRequest unchanged.
            var operationResult = await _networkExecutionStrategyBuilderFactory()
                .ForSilentRequest(16500)
                .Build<PostcardGetDataResponse>()
                .ExecuteAsync(() => _postcardApi.GetDataAsync(postcardContent.CityId), cancellationToken);

            if (operationResult.IsCancelled)
            {
                return OperationResult.Cancelled;
            }

            // IsCancelled is also true for a failed request, so every later step reads the
            // response and its city_info directly.
            PostcardGetDataResponse response = operationResult.Result;

            // The badge and the player count are written before the rewards await, so they are
            // already on the content whatever happens during rewards setup.
            AddBadgeView(postcardContent, response);
            AddTotalUsersCount(postcardContent, response);
            await AddRewardsAsync(postcardContent, response, cancellationToken);

            // If the token is cancelled while rewards are set up, the result becomes Cancelled.
            // The badge and player count written earlier stay on the content.
            if (cancellationToken.IsCancellationRequested)
            {
                return OperationResult.Cancelled;
            }

            return OperationResult.Completed;
        }

        private static void AddTotalUsersCount(IPostcardContent postcardContent, PostcardGetDataResponse response)
        {
            var totalPlayers = response.city_info.total_players;
            postcardContent.SetTotalPlayersCount(totalPlayers);
        }

        private void AddBadgeView(IPostcardContent postcardContent, PostcardGetDataResponse response)
        {
            // Locked postcards get no feature badge, even when the response carries one.
            if (postcardContent.Locked)
            {
                return;
            }

            StyleUiDto styleUiDto = GetBadgeStyleUiDto(response);
            // Conversion is skipped when no badge DTO was found. A null model from either path
            // stops here and no view is set.
            StyleUi.Common.Models.StyleUiModel styleUiModel = styleUiDto != null ? _styleUiConverter.ConvertToStyleUiModel(styleUiDto) : null;
            if (styleUiModel == null)
            {
                return;
            }

            // If the remote view cannot be created, the content keeps no reskin and no error is
            // raised.
            if (_styleUiViewFactory.TryCreateRemoteView(styleUiModel, out StyleUi.Views.IStyleUiRemoteView view))
            {
                postcardContent.SetFeatureBadgeReskin(view);
            }
        }

        private Task AddRewardsAsync(IPostcardContent postcardContent, PostcardGetDataResponse response, CancellationToken cancellationToken)
        {
            // A null or empty reward list finishes at once with a completed task and leaves the
            // rewards component untouched.
            if (response.tiersRewards.IsNullOrEmpty())
            {
                return Task.CompletedTask;
            }

            RewardModel[] rewards = response.tiersRewards.SelectArray(_rewardConverter.Convert);

            return _setupRewardsComponentCommand.ExecuteAsync(postcardContent.Popup.RewardsComponent, rewards, cancellationToken);
        }

        private StyleUiDto GetBadgeStyleUiDto(PostcardGetDataResponse response)
        {
            // The server's explicit badge wins. The providers are asked only when
            // feature_badge_style_ui is null, and they return null for a null game_feature.
            return response.feature_badge_style_ui ?? _gameFeaturePostCardInfoProvider.GetBadge(response.game_feature);
        }
    }
}
