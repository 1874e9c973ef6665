/*
 * Converts between hidden objects server DTOs and client models in both directions. Each response
 * conversion hands its DTO and a projection to the save-up converter. That converter builds the
 * SaveUpDataModel wrapper, while the projection builds the feature payload from the same DTO.
 * Private static helpers build the nested models and are shared between projections. The outgoing
 * direction turns recorded clicks and round timings into request DTOs, sending every DateTime as a
 * Unix timestamp.
 */
using System;
using System.Collections.Generic;
using BB.Features.Communication.Authentication.Dto;
using BB.Features.Feed.Model;
using BB.Features.HiddenObjects.Common.Communication.Dtos;
using BB.Features.HiddenObjects.Common.Models;
using BB.Features.Models.Rewards;
using BB.Features.Rewards.Converters;
using BB.Features.SaveUpGame.Common;
using BB.Features.SaveUpGame.Common.Dto;
using BB.MonosyneExt;
using BB.Features.FeaturedSystem.Features;
using BB.Features.FeaturedSystem.Features.Model;
using BB.Utils;
using BB.Features.Common.Extension;

namespace BB.Features.HiddenObjects.Common.Communication
{
    internal class HiddenObjectsConverter : IHiddenObjectsConverter
    {
        private readonly ISaveUpDataModelConverter _saveUpDataModelConverter;
        private readonly IFeatureFactory _featureFactory;

        public HiddenObjectsConverter(ISaveUpDataModelConverter saveUpDataModelConverter, IFeatureFactory featureFactory)
        {
            _saveUpDataModelConverter = saveUpDataModelConverter;
            _featureFactory = featureFactory;
        }

        public GameDataModel ConvertToGameDataModel(HiddenObjectsMetaEventDto dto)
        {
            // Meta events carry the same game data block as the responses, so they go through the
            // same builder.
            return ConvertToGameDataModelInternal(dto.gameData);
        }

        public SaveUpDataModel<GetSagaModel> ConvertToGetSagaModel(SagaResponseDto dto)
        {
            // A missing refund or narrativeOpenSaga becomes a null model rather than a model
            // holding zeros. Open features go through CreateManySafe on the feature factory.
            return _saveUpDataModelConverter.Convert(dto, d => new GetSagaModel(ConvertToGameDataModelInternal(d.gameData),
                ConvertToSagaModel(d.saga),
                ConvertToHintsWidgetModel(d.hintsWidget),
                _featureFactory.CreateManySafe(d.featuresOpen),
                d.refund != null ? new RefundModel(d.refund.amount) : null,
                ConvertToNarrativeModel(d.narrativeOpenSaga),
                d.tutorialIsActive,
                d.showSoundPopup));
        }

        public SaveUpDataModel<LevelRoundModel> ConvertToLevelRoundModel(LevelRoundResponseDto dto)
        {
            return _saveUpDataModelConverter.Convert(dto, ConvertToLevelDataModelInternal);
        }

        public SaveUpDataModel<FinishLevelRoundModel> ConvertToFinishLevelRoundModel(FinishLevelRoundResponseDto dto)
        {
            return _saveUpDataModelConverter.Convert(dto, ConvertToFinishLevelRoundModelInternal);
        }

        public SaveUpDataModel<FeatureModel[]> ConvertToFeatureModels(SaveUpResponseDto dto)
        {
            // Only base response fields are read, through the features selector, so any
            // SaveUpResponseDto subtype can be passed.
            return _saveUpDataModelConverter.ConvertFeatures(dto, d => d.features);
        }

        public ClickDto[] ConvertToClickDtos(IReadOnlyCollection<ClickModel> clicks)
        {
            // A click with no found item sends foundItem as null. UsedHint travels only inside
            // FoundItemDto, so a hint flag on a miss is dropped. For example, a hit on item 0 with
            // a hint gives itemNumber 0 and usedHint true.
            return clicks.SelectArray(x => new ClickDto
            {
                time = x.ClickTime.ToUnixTime(),
                foundItem = x.FoundItem.HasValue
                    ? new FoundItemDto { itemNumber = x.FoundItem.Value, usedHint = x.UsedHint }
                    : null,
                penaltySecond = x.PenaltySecond
            });
        }

        public LevelRoundTimeDto ConvertToLevelRoundTimeDto(LevelRoundTimeModel roundTime)
        {
            return new LevelRoundTimeDto
            {
                openTime = roundTime.OpenTime.ToUnixTime(),
                startTime = roundTime.StartTime.ToUnixTime(),
                finishTime = roundTime.FinishTime.ToUnixTime()
            };
        }

        private static LevelRoundModel ConvertToLevelDataModelInternal(LevelRoundResponseDto dto)
        {
            // Each round duration arrives in milliseconds and becomes a TimeSpan, so roundMs 90000
            // gives 1.5 minutes. A negative warningMs stays a negative TimeSpan. Instant reward
            // views stay nested, with one inner array per outer entry.
            return new LevelRoundModel(
                ConvertToGameDataModelInternal(dto.gameData),
                ConvertToLevelModel(dto.level),
                ConvertToNarrativeModel(dto.narrativeBeforeRound),
                dto.round.visibleItems,
                dto.round.slots.SelectArray(s => new SlotModel(s.itemId, s.description, s.showIcon)),
                dto.round.instantRewardViews.SelectArray(s => s.SelectArray(r => r.ToModel())),
                dto.penalties.SelectArray(p => new PenaltyModel(p.orderNumber, p.errorsCount, p.errorsSeconds, p.penaltySeconds)),
                TimeSpan.FromMilliseconds(dto.round.loadingMs),
                TimeSpan.FromMilliseconds(dto.round.roundMs),
                TimeSpan.FromMilliseconds(dto.round.warningMs),
                TimeSpan.FromMilliseconds(dto.round.hintsWarningMs));
        }

        private static FinishLevelRoundModel ConvertToFinishLevelRoundModelInternal(FinishLevelRoundResponseDto dto)
        {
            // Flags start empty and each completed part is OR-ed in. Both booleans true give Level
            // | Saga, and both false give None.
            CompletedParts completedParts = CompletedParts.None;

            if (dto.isLevelCompleted)
            {
                completedParts |= CompletedParts.Level;
            }

            if (dto.isSagaCompleted)
            {
                completedParts |= CompletedParts.Saga;
            }

            // Level and saga are the nested blocks null-checked here, and a null one reaches the
            // model as null. Only the reward ids of levelRewards are kept.
            return new FinishLevelRoundModel(
                ConvertToGameDataModelInternal(dto.gameData),
                dto.level != null ? ConvertToLevelCardModel(dto.level) : null,
                completedParts,
                dto.saga != null ? ConvertToSagaModel(dto.saga) : null,
                dto.freeHintsAmount,
                ConvertToHintsWidgetModel(dto.hintsWidget),
                ConvertToNarrativeModel(dto.narrativeAfterLevelUnlock),
                ConvertToNarrativeModel(dto.narrativeAfterRound),
                dto.instantRewardViews.SelectArray(x => x.ToModel()),
                dto.levelCompleteRewardViews.SelectArray(x => x.ToModel()),
                dto.levelRewards.SelectArray(x => x.Id),
                Feedpost.FromBragInfo(dto.levelCompleteBragInfo),
                ConvertToRoundDataModel(dto.bcsWidgetProgress));
        }

        private static GameDataModel ConvertToGameDataModelInternal(GameDataDto dto)
        {
            // The model takes the hints balance before the symbols balance, the reverse of the DTO
            // field order, so keep this argument order when editing. A null expirationTime stays
            // null, and a set one goes through ToDateTime.
            return new GameDataModel(
                dto.gameId,
                dto.themeId,
                dto.initialHintsBalance,
                dto.initialSymbolsBalance,
                dto.activeLevelPrice,
                dto.expirationTime?.ToDateTime());
        }

        private static SagaModel ConvertToSagaModel(SagaDto sagaDto)
        {
            // Saga levels are built with the same level card helper that the finish response uses.
            return new SagaModel(sagaDto.title, 
                sagaDto.levels.SelectArray(ConvertToLevelCardModel), 
                sagaDto.completeRewardViews.SelectArray(r => r.ToModel()));
        }

        private static LevelModel ConvertToLevelModel(LevelDto dto)
        {
            return new LevelModel(dto.themeId);
        }

        private static LevelCardModel ConvertToLevelCardModel(LevelCardDto dto)
        {
            return new LevelCardModel(
                dto.themeId,
                dto.number,
                dto.title,
                dto.price,
                dto.isSale,
                dto.itemCount,
                dto.status,
                dto.difficulty,
                dto.exclusive,
                dto.rewardViews.SelectArray(r => r.ToModel()));
        }

        private static HintsWidgetModel ConvertToHintsWidgetModel(HintsWidgetDto dto)
        {
            return new HintsWidgetModel(
                dto.balanceBottomThreshold, dto.teaserBottomThreshold, dto.teaserDelayMs);
        }

        private static NarrativeModel ConvertToNarrativeModel(NarrativeDto dto)
        {
            return dto == null ? null : new NarrativeModel(dto.resourceId);
        }

        private static RoundDataModel ConvertToRoundDataModel(HiddenObjectsProgressDto dto)
        {
            // Active and last level numbers are copied as they are, and their reward views are
            // converted to models.
            return new RoundDataModel(
                dto.activeLevelNumber,
                dto.lastLevelNumber,
                dto.activeLevelRewards.SelectArray(r => r.ToModel()),
                dto.lastLevelRewards.SelectArray(r => r.ToModel())
            );
        }
    }
}
