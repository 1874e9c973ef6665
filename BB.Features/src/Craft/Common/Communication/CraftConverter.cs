/*
 * Turns craft server responses into domain models. The public converters hand the common save-up
 * wrapping to ISaveUpDataModelConverter and supply only a builder for the craft payload. Close
 * needs no builder and just extracts features. Open and spend build game data, inventory and a
 * progress pass in the same way, after first writing the craft progress counters into
 * map.progress. Then open adds the current round, tutorial flag and open features, while spend
 * adds the processed rounds. Tier models get the round's tier count and a running symbol total,
 * both computed from their sibling tiers.
 */
using System;
using System.Linq;
using BB.Features.Craft.Common.Communication.Contract;
using BB.Features.Craft.Common.Communication.Dto;
using BB.Features.Craft.Common.Models;
using BB.Features.FeaturedSystem.Features;
using BB.Features.Market.Common.Communication;
using BB.Features.Rewards.Converters;
using BB.Features.Shared.Components.ProgressPassComponent.Infrastructure.Dtos;
using BB.Features.SaveUpGame.Common;
using BB.Utils;
using BB.Features.Shared.Components.ProgressPassComponent.Domain.Factory;
using BB.Features.Shared.Components.ProgressPassComponent.Domain.Model;
using BB.Features.Feed.Model;
using BB.MonosyneExt;

namespace BB.Features.Craft.Common.Communication
{
    internal class CraftConverter : ICraftConverter
    {
        private readonly ISaveUpDataModelConverter _saveUpDataModelConverter;
        private readonly IFeatureFactory _featureFactory;
        private readonly IMarketConverter _marketConverter;
        private readonly IProgressPassFactory _progressPassFactory;
        private readonly IRewardConverter _rewardConverter;

        public CraftConverter(ISaveUpDataModelConverter saveUpDataModelConverter,
            IFeatureFactory featureFactory,
            IMarketConverter marketConverter,
            IProgressPassFactory progressPassFactory,
            IRewardConverter rewardConverter)
        {
            _saveUpDataModelConverter = saveUpDataModelConverter;
            _featureFactory = featureFactory;
            _marketConverter = marketConverter;
            _progressPassFactory = progressPassFactory;
            _rewardConverter = rewardConverter;
        }

        public SaveUpDataModel<CraftOpenGameModel> ConvertToOpenGameModel(CraftOpenResponseDto dto)
        {
            // The lambda ignores its parameter d and converts the captured dto. Spend passes its
            // method group directly instead.
            return _saveUpDataModelConverter.Convert(dto, d => ConvertToOpenGameModelInternal(dto));
        }

        public SaveUpDataModel<CraftSpendSymbolsModel> ConvertToSpendSymbolsModel(CraftSpendResponseDto dto)
        {
            return _saveUpDataModelConverter.Convert(dto, ConvertToSpendSymbolsModelInternal);
        }

        public SaveUpDataModel<FeaturedSystem.Features.Model.FeatureModel[]> ConvertToCloseModel(CraftCloseResponseDto dto)
        {
            return _saveUpDataModelConverter.ConvertFeatures(dto, d => d.features);
        }

        /// <summary>
        /// Static entry to the game-data mapping, so it can be called without an instance or its
        /// injected converters.
        /// </summary>
        public static CraftGameDataModel ConvertToCraftGameDataModel(CraftGameDataDto dto)
        {
            return ConvertToGameDataModelInternal(dto);
        }

        private CraftOpenGameModel ConvertToOpenGameModelInternal(CraftOpenResponseDto dto)
        {
            // Overwrites the server's map.progress with a new object that holds only attempt,
            // round and tier from dto.progress, and this mutates the response dto itself. The
            // milestones and progress built below read these copied values.
            if (dto.map != null)
            {
                dto.map.progress = new ProgressPassProgressDto
                {
                    activeLevelAttempt = dto.progress.currentEventAttempt,
                    activeRoundNumber = dto.progress.currentRound,
                    activeTierNumber = dto.progress.currentTier
                };
            }

            // Each milestone gets the active round and the round count along with its own number.
            // For example, with 5 rounds and active round 2, the third milestone is created from
            // (2, 5, 3, its rewardViews).
            return new CraftOpenGameModel(
                ConvertToGameDataModelInternal(dto.gameData),
                ConvertToInventoryModel(dto.inventory),
                dto.map == null ? null : _progressPassFactory.CreateProgressPass(dto.map.rounds.Select(r =>
                    _progressPassFactory.CreateProgressPassMilestone(
                        dto.map.progress.activeRoundNumber,
                        dto.map.rounds.Length,
                        r.roundNumber,
                        r.rewardViews)).ToArray(),
                    _progressPassFactory.CreateProgressPassProgress(
                        dto.map.progress.activeLevelAttempt,
                        dto.map.progress.activeRoundNumber,
                        dto.map.progress.activeRoundValue,
                        dto.map.progress.activeRoundGoal,
                        dto.map.progress.activeTierNumber),
                    dto.map.autoOpen),
                ConvertToRoundModel(dto.currentRound),
                _marketConverter.ConvertToMarketModel(dto.market),
                dto.featuresOpen.SelectArray(x => _featureFactory.Create(x)),
                dto.showTutorial);
        }

        /// <summary>
        /// Same progress copy and progress-pass build as the open conversion. A change to one
        /// should be mirrored in the other so both screens show the same pass.
        /// </summary>
        private CraftSpendSymbolsModel ConvertToSpendSymbolsModelInternal(CraftSpendResponseDto dto)
        {
            if (dto.map != null)
            {
                dto.map.progress = new ProgressPassProgressDto
                {
                    activeLevelAttempt = dto.progress.currentEventAttempt,
                    activeRoundNumber = dto.progress.currentRound,
                    activeTierNumber = dto.progress.currentTier
                };
            }

            // Spend returns processed rounds and market in place of open's current round, features
            // and tutorial flag.
            return new CraftSpendSymbolsModel(
                ConvertToGameDataModelInternal(dto.gameData),
                ConvertToInventoryModel(dto.inventory),
                dto.map == null ? null : _progressPassFactory.CreateProgressPass(dto.map.rounds.Select(r =>
                        _progressPassFactory.CreateProgressPassMilestone(
                            dto.map.progress.activeRoundNumber,
                            dto.map.rounds.Length,
                            r.roundNumber,
                            r.rewardViews)).ToArray(),
                    _progressPassFactory.CreateProgressPassProgress(
                        dto.map.progress.activeLevelAttempt,
                        dto.map.progress.activeRoundNumber,
                        dto.map.progress.activeRoundValue,
                        dto.map.progress.activeRoundGoal,
                        dto.map.progress.activeTierNumber),
                    dto.map.autoOpen
                ),
                dto.rounds.SelectArray(ConvertToCompletedRoundModel),
                _marketConverter.ConvertToMarketModel(dto.market));
        }

        private static CraftGameDataModel ConvertToGameDataModelInternal(CraftGameDataDto dto)
        {
            // expirationTime is optional, and a null stays null instead of being converted to a
            // date.
            return new CraftGameDataModel(
                dto.gameId,
                dto.themeName,
                dto.expirationTime?.ToDateTime());
        }

        private static CraftInventoryModel ConvertToInventoryModel(CraftInventoryDto dto)
        {
            return new CraftInventoryModel(
                dto.eventSymbolsBalance,
                dto.marketSymbolsBalance);
        }

        /// <summary>
        /// Each tier is mapped against the round's full tier list so it can get the tier count and
        /// its running total.
        /// </summary>
        private CraftProcessedRoundModel ConvertToCompletedRoundModel(CraftProcessedRoundDto dto)
        {
            return new CraftProcessedRoundModel(
                dto.roundNumber,
                dto.roundThemeName,
                dto.tiers.SelectArray(x => ConvertToTierModel(dto.tiers, x)),
                dto.isLevelCompleted,
                dto.levelAttempt,
                dto.processedTiers.SelectArray(ConvertToCompletedTierModel),
                Feedpost.FromBragInfo(dto.bragInfo));
        }

        /// <summary>
        /// Unlike the processed round, a null tiers array is allowed here and stays null in the
        /// model.
        /// </summary>
        private CraftRoundModel ConvertToRoundModel(CraftRoundDto dto)
        {
            return new CraftRoundModel(
                dto.roundNumber,
                dto.roundThemeName,
                dto.tiers?.SelectArray(x => ConvertToTierModel(dto.tiers, x)));
        }

        private CraftProcessedTierModel ConvertToCompletedTierModel(CraftProcessedTierDto dto)
        {
            return new CraftProcessedTierModel(
                dto.tierNumber,
                dto.rewardViews.SelectArray(_rewardConverter.Convert),
                dto.rewards.SelectArray(_rewardConverter.Convert)
            );
        }

        /// <summary>
        /// MaxTierNumber is the number of tiers in the list, not the largest tierNumber.
        /// TotalSymbolsToComplete sums symbolsToComplete over every tier numbered up to this one.
        /// For example, tiers 1, 2 and 3 needing 10, 20 and 30 get totals of 10, 30 and 60. Every
        /// tier scans the whole list, so the work grows with the square of the tier count.
        /// </summary>
        private CraftTierModel ConvertToTierModel(CraftTierDto[] allTiers, CraftTierDto tierDto)
        {
            return new CraftTierModel(
                tierDto.tierNumber,
                allTiers.Length,
                tierDto.symbolsSpent,
                tierDto.symbolsToComplete,
                allTiers.Where(x => x.tierNumber <= tierDto.tierNumber).Sum(x => x.symbolsToComplete),
                tierDto.state,
                tierDto.rewardViews.SelectArray(_rewardConverter.Convert));
        }
    }
}
