/*
 * Turns PickCrab server responses into domain models. Each public method passes its response and a
 * private mapping for the game-specific payload to the save-up converter, which returns the
 * SaveUpDataModel wrapper. The private helpers build on each other: lobby, start and pick-result
 * mappings reuse the game-data, inventory, lobby and game converters. Reward views go through the
 * reward converter and feature lists through the feature factory.
 */
using System.Linq;
using BB.Features.FeaturedSystem.Features;
using BB.Features.FeaturedSystem.Features.Model;
using BB.Features.PickCrab.Common.Communication.Dto;
using BB.Features.PickCrab.Common.Models;
using BB.Features.PickCrab.Common.Models.Game;
using BB.Features.PickCrab.Common.Models.Lobby;
using BB.Features.PickCrab.Game.Communication.Contract;
using BB.Features.PickCrab.Lobby.Communication.Contract;
using BB.Features.Rewards.Converters;
using BB.Features.SaveUpGame.Common;
using BB.Features.Shared.Components.ProgressPassComponent.Domain.Factory;
using System;
using BB.Features.Common.Extension;
using BB.Features.Feed.Model;
using BB.Features.Models.Rewards;
using BB.Utils;
using BB.MonosyneExt;

namespace BB.Features.PickCrab.Common.Communication
{
    internal class PickCrabConverter : IPickCrabConverter
    {
        private readonly ISaveUpDataModelConverter _saveUpConverter;
        private readonly IRewardConverter _rewardConverter;
        private readonly IFeatureFactory _featureFactory;
        private readonly IProgressPassFactory _progressPassFactory;

        public PickCrabConverter(
            ISaveUpDataModelConverter saveUpConverter,
            IRewardConverter rewardConverter,
            IFeatureFactory featureFactory,
            IProgressPassFactory progressPassFactory)
        {
            _saveUpConverter = saveUpConverter;
            _rewardConverter = rewardConverter;
            _featureFactory = featureFactory;
            _progressPassFactory = progressPassFactory;
        }

        /// <summary>
        /// The lobby mapping includes a restored game when the response sends one and null
        /// otherwise.
        /// </summary>
        public SaveUpDataModel<PickCrabOpenLobbyModel> ConvertToOpenLobbyModel(PickCrabOpenLobbyResponse dto)
        {
            return _saveUpConverter.Convert<PickCrabOpenLobbyResponse, PickCrabOpenLobbyModel>(dto, ConvertToOpenLobbyModelInternal);
        }

        public SaveUpDataModel<PickCrabStartGameModel> ConvertToStartGameModel(PickCrabStartGameResponse dto)
        {
            return _saveUpConverter.Convert<PickCrabStartGameResponse, PickCrabStartGameModel>(dto, ConvertToStartGameModelInternal);
        }

        public SaveUpDataModel<PickCrabPickResultModel> ConvertToPickResultModel(PickCrabPickResultResponse dto)
        {
            return _saveUpConverter.Convert<PickCrabPickResultResponse, PickCrabPickResultModel>(dto, ConvertToPickResultModelInternal);
        }

        /// <summary>
        /// Closing has no game payload of its own; only the response's features are mapped, through
        /// the save-up converter's feature path.
        /// </summary>
        public SaveUpDataModel<FeatureModel[]> ConvertToCloseGameModel(PickCrabCloseGameResponse dto)
        {
            return _saveUpConverter.ConvertFeatures(dto, d => d.features);
        }

        private PickCrabOpenLobbyModel ConvertToOpenLobbyModelInternal(PickCrabOpenLobbyResponse dto)
        {
            // gameData and inventory must be present because their converters read fields without
            // null checks; a missing main screen or restored game becomes null.
            return new PickCrabOpenLobbyModel(
                ConvertToGameDataModel(dto.gameData),
                ConvertToInventoryModel(dto.inventory),
                ConvertToLobbyModel(dto.mainScreen),
                dto.showTutorial,
                _featureFactory.CreateManySafe(dto.featuresOpen),
                ConvertToGameModel(dto.restoredPickGame));
        }

        private PickCrabStartGameModel ConvertToStartGameModelInternal(PickCrabStartGameResponse dto)
        {
            // Only each start-game reward's Id is kept.
            return new PickCrabStartGameModel(
                ConvertToGameModel(dto.pickGame),
                dto.rewards.SelectArray(r => r.Id));
        }

        private PickCrabPickResultModel ConvertToPickResultModelInternal(PickCrabPickResultResponse dto)
        {
            // Lobby and finish result stay null when they are absent; the pick result is converted
            // with no null check, so it must be present.
            return new PickCrabPickResultModel(
                ConvertToGameDataModel(dto.gameData),
                ConvertToInventoryModel(dto.inventory),
                ConvertToGameModel(dto.pickGame),
                ConvertToPickRewardsModel(dto.pickResult),
                dto.mainScreen != null ? ConvertToLobbyModel(dto.mainScreen) : null,
                dto.finishGameResult != null ? ConvertToFinishGameResultModel(dto.finishGameResult) : null);
        }

        private static PickCrabGameDataModel ConvertToGameDataModel(PickCrabGameDataDto dto)
        {
            return new PickCrabGameDataModel(
                dto.gameId,
                dto.themeName,
                dto.expirationTime?.ToDateTime());
        }

        private static PickCrabInventoryModel ConvertToInventoryModel(PickCrabInventoryDto dto)
        {
            return new PickCrabInventoryModel(dto.eventSymbolsBalance);
        }

        private PickCrabLobbyModel ConvertToLobbyModel(PickCrabLobbyDto dto)
        {
            // Returns null for a null lobby. When the map is present, each round becomes a
            // milestone built from the active round number, the total round count and that round's
            // number and views. Example: with 5 rounds and active round 2, every milestone gets
            // (2, 5, its roundNumber, its views).
            return dto != null ? new PickCrabLobbyModel(
                dto.castles.SelectArray(this.ConvertToCastleModel),
                dto.map == null ? null : _progressPassFactory.CreateProgressPass(
                    dto.map.rounds
                        .Select(r => _progressPassFactory.CreateProgressPassMilestone(
                            dto.map.progress.activeRoundNumber,
                            dto.map.rounds.Length,
                            r.roundNumber,
                            r.rewardViews))
                        .ToArray(),
                    _progressPassFactory.CreateProgressPassProgress(
                        dto.map.progress.activeLevelAttempt,
                        dto.map.progress.activeRoundNumber,
                        dto.map.progress.activeRoundValue,
                        dto.map.progress.activeRoundGoal,
                        dto.map.progress.activeTierNumber),
                    dto.map.autoOpen),
                dto.roundRewardViews.SelectArray(_rewardConverter.Convert),
                dto.levelRewardViews.SelectArray(_rewardConverter.Convert)) : null;
        }

        private PickCrabCastleModel ConvertToCastleModel(PickCrabCastleDto dto)
        {
            return new PickCrabCastleModel(
                dto.castleNumber,
                dto.eventSymbolsCost,
                dto.jackpotRewardViews.SelectArray(_rewardConverter.Convert)
            );
        }

        private PickCrabGameModel ConvertToGameModel(PickCrabGameDto dto)
        {
            // A null game, such as no restored game in the lobby response, maps to null instead of
            // throwing.
            if (dto == null) return null;

            // Status strings must match exactly; any other value, including null, throws
            // ArgumentOutOfRangeException and aborts the whole conversion.
            var pickCrabGameStatus = dto.pickGameStatus switch
            {
                "pickAvailable" => PickCrabGameStatus.PickAvailable,
                "extraPickOffer" => PickCrabGameStatus.ExtraPickOffer,
                "gameFinished" => PickCrabGameStatus.GameFinished,
                _ => throw new ArgumentOutOfRangeException()
            };

            // Every game model built here gets true as its last argument.
            return new PickCrabGameModel(
                dto.castleNumber,
                pickCrabGameStatus,
                CreatePickCrabItemModels(dto.crabs, dto.remainingOutcomes),
                dto.jackpotRewardViews.SelectArray(_rewardConverter.Convert),
                dto.extraPickBalance,
                _featureFactory.CreateManySafe(dto.featuresExtraPick),
                true);
        }

        /// <summary>
        /// Builds one item per crab, in crab order. Opened crabs use their own outcome, and each
        /// unopened crab takes the next unused remaining outcome. Example: outcomes [A, null, B,
        /// null] with remaining [X, Y] give A, X, B, Y, opened true, false, true, false.
        /// </summary>
        private PickCrabItemModel[] CreatePickCrabItemModels(
            PickCrabItemDto[] crabDtos, PickCrabItemRewardDto[] notOpenedRewards)
        {
            var result = new PickCrabItemModel[crabDtos.Length];
            var notOpenedRewardPosition = 0;

            for (var i = 0; i < result.Length; i++)
            {
                var dto = crabDtos[i];
                // The position advances only when an unopened crab consumes an entry; fewer
                // remaining outcomes than unopened crabs throws IndexOutOfRangeException.
                var outcome = dto.outcome ?? notOpenedRewards[notOpenedRewardPosition++];

                result[i] = new PickCrabItemModel(
                    dto.crabNumber,
                    dto.outcome != null,
                    outcome.isJackpot,
                    outcome.rewardViews.SelectArray(_rewardConverter.Convert));
            }

            return result;
        }

        private PickCrabPickRewardsModel ConvertToPickRewardsModel(PickCrabPickRewardsDto dto)
        {
            // The flags are combined bitwise, so both true gives Round | Level and neither gives
            // None.
            var completedPart = PickCrabCompletedPart.None;
            if (dto.isRoundCompleted)
                completedPart |= PickCrabCompletedPart.Round;
            if (dto.isLevelCompleted)
                completedPart |= PickCrabCompletedPart.Level;

            // Views are converted for display, while pick and round rewards keep only their ids.
            return new PickCrabPickRewardsModel(
                dto.crabNumber,
                completedPart,
                dto.pickRewardViews.SelectArray(_rewardConverter.Convert),
                dto.roundRewardViews.SelectArray(_rewardConverter.Convert),
                dto.pickRewards.SelectArray(x => x.Id),
                dto.roundRewards.SelectArray(x => x.Id),
                Feedpost.FromBragInfo(dto.bragInfo));
        }

        /// <summary>
        /// Out-of-balance features use the same CreateManySafe path as the other feature lists
        /// here.
        /// </summary>
        private PickCrabFinishGameResultModel ConvertToFinishGameResultModel(PickCrabFinishGameResultDto dto)
        {
            return new PickCrabFinishGameResultModel(
                dto.isNewGameAvailable,
                _featureFactory.CreateManySafe(dto.featuresOutOfBalance));
        }
    }
}
