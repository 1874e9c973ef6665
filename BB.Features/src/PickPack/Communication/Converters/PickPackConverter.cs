/*
 * Turns pick-pack server responses into client models. Each public method hands the response to
 * the injected save-up converter along with lambdas that build the result models. Those lambdas
 * call private static helpers. The helpers pair pack configurations with pack progress by id, join
 * album stages with inventory stages by id, and left-join stickers with sticker progress. Card and
 * promo DTOs are sent to factories through static dictionaries keyed by their type. The only
 * instance state is the two injected collaborators, and all other members are static.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BB.Features.Common.Extension;
using BB.Features.Communication.Rewards.Dto;
using BB.Features.Feed.Model;
using BB.Features.FeaturedSystem.Features;
using BB.Features.FeaturedSystem.Features.Model;
using BB.Features.Models.Rewards;
using BB.Features.PickPack.Communication.Dtos.BuyPack;
using BB.Features.PickPack.Communication.Dtos.GetData;
using BB.Features.PickPack.Communication.Dtos.GetData.Album;
using BB.Features.PickPack.Communication.Dtos.GetData.Pack;
using BB.Features.PickPack.Communication.Models;
using BB.Features.PickPack.Communication.Models.Pack;
using BB.Features.Rewards.Converters;
using BB.Features.SaveUpGame.Common;
using BB.Features.SaveUpGame.Common.Dto;
using BB.MonosyneExt;
using BB.Utils;

namespace BB.Features.PickPack.Communication.Converters
{
    internal class PickPackConverter : IPickPackConverter
    {
        private readonly IFeatureFactory _featureFactory;
        private readonly ISaveUpDataModelConverter _saveUpDataModelConverter;
        
        public PickPackConverter(ISaveUpDataModelConverter saveUpDataModelConverter, IFeatureFactory featureFactory)
        {
            _saveUpDataModelConverter = saveUpDataModelConverter;
            _featureFactory = featureFactory;
        }

        /// <summary>
        /// The lambda builds the same PickPackMinigameModel as CreateMinigameModel, so a change to
        /// the field mapping has to be made in both places.
        /// </summary>
        public SaveUpDataModel<PickPackMinigameModel> ConvertToMinigameModel(GetDataResponse response)
        {
            return _saveUpDataModelConverter.Convert(response,
                r => new PickPackMinigameModel(
                    r.id,
                    r.maxAvailablePackId,
                    r.recompletionNumber,
                    r.themeName,
                    r.stickersThemeName,
                    r.endDate.ToDateTime(),
                    new InventoryModel(r.inventory.points),
                    ConvertToPackModels(r.configuration.packs, r.packsProgress),
                    ConvertToAlbumModel(r.configuration.album, r.inventory.album),
                    r.showInitialPopups,
                    _featureFactory.CreateManySafe(r.features)
                ));
        }

        /// <summary>
        /// The save-up converter decides which lambda runs. The first builds the purchase result,
        /// and the second builds the failure model from features and missing points.
        /// </summary>
        public SaveUpDataModel<BuyPackModel, FailedBuyPackModel> ConvertToBuyPackModel(BuyPackResponse response)
        {
            // The initialPacksProgress check is needed because ConvertToPackModels calls
            // FirstOrDefault on the progress array, which throws on null. A missing initial
            // progress therefore gives a null list instead.
            return _saveUpDataModelConverter.Convert(response,
                r => new BuyPackModel(
                    r.maxAvailablePackId,
                    r.isAlbumCompleted,
                    r.cards.SelectArraySafe(ConvertToCardModel),
                    ConvertToProcessedRewards(r.albumRewards),
                    ConvertToStagesRewards(r.stagesRewards),
                    new InventoryModel(r.inventory.points),
                    ConvertToPackModels(r.configuration.packs, r.packsProgress),
                    r.initialPacksProgress == null ? null : ConvertToPackModels(r.configuration.packs, r.initialPacksProgress),
                    ConvertToRecompletionData(r.recompletionData)
                ), r => new FailedBuyPackModel(_featureFactory.CreateManySafe(r.features), r.missingPoints)
            );
        }
        
        /// <summary>
        /// Only the features list is taken from the generic save-up response. No pick-pack fields
        /// are read.
        /// </summary>
        public SaveUpDataModel<FeatureModel[]> ConvertToFeaturesModel(SaveUpResponseDto response)
        {
            return _saveUpDataModelConverter.ConvertFeatures(response, r => r.features);
        }

        /// <summary>
        /// Each stage reward DTO becomes a model with its stage id, its converted rewards and
        /// skins, and a feedpost built from its brag info.
        /// </summary>
        private static StageRewardsModel[] ConvertToStagesRewards(IReadOnlyCollection<StageRewardsDto> stagesRewards)
        {
            return stagesRewards.SelectArraySafe(sr => new StageRewardsModel(
                sr.stageId,
                sr.processedRewards.SelectArraySafe(r => r.ToModel()),
                sr.rewardSkins.SelectArraySafe(r => r.ToModel()),
                Feedpost.FromBragInfo(sr.feedpost)
            ));
        }

        /// <summary>
        /// A recompletion carries the balance difference and a full minigame model rebuilt from the
        /// updated data. With no recompletion data, the result is null.
        /// </summary>
        private RecompletionModel ConvertToRecompletionData(RecompletionDto recompletionData)
        {
            return recompletionData != null
                ? new RecompletionModel(recompletionData.balanceDiff, CreateMinigameModel(recompletionData.updatedData))
                : null;
        }

        /// <summary>
        /// Builds the minigame model directly, without the save-up wrapper, for the updated data
        /// nested inside a recompletion.
        /// </summary>
        private PickPackMinigameModel CreateMinigameModel(GetDataResponse r)
        {
            return new PickPackMinigameModel(
                r.id,
                r.maxAvailablePackId,
                r.recompletionNumber,
                r.themeName,
                r.stickersThemeName,
                r.endDate.ToDateTime(),
                new InventoryModel(r.inventory.points),
                ConvertToPackModels(r.configuration.packs, r.packsProgress),
                ConvertToAlbumModel(r.configuration.album, r.inventory.album),
                r.showInitialPopups,
                _featureFactory.CreateManySafe(r.features)
            );
        }

        /// <summary>
        /// A null stage progress gives null, so the sticker card can leave the stage update empty.
        /// </summary>
        private static UpdatedStageProgressModel ConvertToUpdatedStageProgress(UpdatedStageProgressDto stageProgress)
        {
            return stageProgress != null
                ? new UpdatedStageProgressModel(stageProgress.id, stageProgress.current, stageProgress.isCompleted)
                : null;
        }

        /// <summary>
        /// Unknown card types give null rather than throwing, so the card array can contain null
        /// entries for types that are not in CardModelMap.
        /// </summary>
        private static CardModelBase ConvertToCardModel(CardDto card)
        {
            return CardModelMap.ContainsKey(card.type)
                ? CardModelMap[card.type].Invoke(card.data)
                : null;
        }

        /// <summary>
        /// A null album-rewards DTO gives null. Otherwise its three fields go to the overload
        /// below.
        /// </summary>
        private static ProcessedRewardsModel ConvertToProcessedRewards(ProcessedRewardsDto dto)
        {
            return dto != null
                ? ConvertToProcessedRewards(dto.processedRewards, dto.rewardSkins, dto.feedpost)
                : null;
        }

        /// <summary>
        /// The feedpost defaults to null because reward cards pass no brag info. Only album rewards
        /// supply one.
        /// </summary>
        private static ProcessedRewardsModel ConvertToProcessedRewards(RewardDto[] processedRewards, RewardDto[] rewardSkins,
            Feed.Dto.BragInfoDto feedpost = null)
        {
            return new ProcessedRewardsModel(
                processedRewards.SelectArraySafe(r => r.ToModel()),
                rewardSkins.SelectArraySafe(r => r.ToModel()),
                Feedpost.FromBragInfo(feedpost)
            );
        }

        /// <summary>
        /// Stages are paired with inventory stages by id through JoinSafe. Stickers use
        /// LeftJoinSafe, which is why only CreateStickerModel has to handle a missing progress
        /// entry.
        /// </summary>
        private static AlbumModel ConvertToAlbumModel(AlbumConfigurationDto albumConfiguration,
            AlbumInventoryDto albumInventory)
        {
            return new AlbumModel(
                albumConfiguration.stages.JoinSafe(albumInventory.stages, s => s.id, s => s.id, CreateStageModel),
                albumConfiguration.rewards.SelectArraySafe(r => r.ToModel())
            );
        }

        /// <summary>
        /// stageInventory and its progress are dereferenced without a null check, so every paired
        /// stage must have inventory data.
        /// </summary>
        private static StageModel CreateStageModel(StageConfigurationDto stageConfig,
            StageInventoryDto stageInventory)
        {
            return new StageModel(
                stageConfig.id,
                stageInventory.progress.current,
                stageInventory.progress.isCompleted,
                stageInventory.progress.showCompleteAnimation,
                stageConfig.stickers.LeftJoinSafe(stageInventory.stickers, s => s.id, s => s.id, CreateStickerModel),
                stageConfig.rewards.SelectArraySafe(r => r.ToModel())
            );
        }

        /// <summary>
        /// The second flag is true only when a progress entry exists. For example, a configured
        /// sticker with no matching progress id gives false there and false for isNew. The isNew
        /// flag is true only when progress exists and reports it as new.
        /// </summary>
        private static StickerModel CreateStickerModel(StickerConfigurationDto configDto, StickerProgressDto progressDto)
        {
            return new StickerModel(
                configDto.id,
                progressDto != null,
                configDto.rarity,
                configDto.name,
                configDto.description,
                progressDto?.isNew == true
            );
        }

        /// <summary>
        /// Each promo type reads only its own subset of the shared data DTO. Benefit reads the
        /// amount and template id, ExtraReward reads the end date and rewards, and NewPrice reads
        /// the new price and end date.
        /// </summary>
        private static readonly IDictionary<PackPromoType, Func<PackPromoDto, PackElementModel>>
            PackElementsMap = new Dictionary<PackPromoType, Func<PackPromoDto, PackElementModel>>
        {
            [PackPromoType.Benefit] = p => new BenefitBadgePackElementModel(
                p.data.amount, p.data.badgeTemplateId
            ),
            [PackPromoType.ExtraReward] = p => new ExtraRewardBadgePackElementModel(
                p.data.endDate.ToDateTime(),
                p.data.rewards.SelectArraySafe(r => r.ToModel())
            ),
            [PackPromoType.NewPrice] = p => new NewPricePackElementModel(
                p.data.newPrice, p.data.endDate.ToDateTime()
            ),
        };

        /// <summary>
        /// Reward cards build processed rewards without a feedpost. Sticker cards carry optional
        /// pack and stage updates, each of which may be null.
        /// </summary>
        private static readonly IDictionary<CardType, Func<CardDataDto, CardModelBase>> CardModelMap =
            new Dictionary<CardType, Func<CardDataDto, CardModelBase>>
            {
                [CardType.Rewards] = d => new RewardCardModel(
                    ConvertToProcessedRewards(d.processedRewards, d.rewardSkins)
                ),
                [CardType.Sticker] = d => new StickerCardModel(
                    d.isNew, d.isJoker,
                    ConvertToUpdatedDuplicatesPackModel(d.updatedPackConfig, d.updatedPackProgress),
                    ConvertToUpdatedStageProgress(d.updatedStageProgress),
                    d.stickerId
                ),
            };

        /// <summary>
        /// Without pack progress there is no update, even when a pack configuration is present. A
        /// null configuration leaves the promos and price null.
        /// </summary>
        private static UpdatedDuplicatesPackModel ConvertToUpdatedDuplicatesPackModel(
            PackDto packDto, PackProgressDto packProgress)
        {
            if (packProgress == null)
            {
                return null;
            }

            return new UpdatedDuplicatesPackModel(packProgress.id,
                packDto?.promos.SelectArraySafe(CreatePackElementModel),
                packProgress.current,
                packDto?.price,
                packProgress.readyForPurchasePacks
            );
        }

        /// <summary>
        /// Promo types that are not in PackElementsMap give null instead of throwing.
        /// </summary>
        private static PackElementModel CreatePackElementModel(PackPromoDto promoDto)
        {
            return PackElementsMap.ContainsKey(promoDto.type)
                ? PackElementsMap[promoDto.type].Invoke(promoDto)
                : null;
        }

        /// <summary>
        /// Produces one model per configuration, in configuration order. Progress is found by a
        /// linear id search. For example, configs [1 Points, 2 other] with progress [{id 2}] give a
        /// regular pack 1 and a duplicates pack 2 that uses progress 2.
        /// </summary>
        private static IReadOnlyList<PackModelBase> ConvertToPackModels(PackDto[] packsConfigurations,
            PackProgressDto[] packsProgresses)
        {
            // The capacity equals the configuration count because exactly one model is added per
            // configuration.
            var down = new List<PackModelBase>(packsConfigurations.Length);

            foreach (var packConfiguration in packsConfigurations)
            {
                // This is null when no progress entry has this pack's id.
                var packProgress = packsProgresses.FirstOrDefault(p => p.id == packConfiguration.id);

                // Points packs ignore progress. Every other purchase type needs a matching
                // progress entry, because the duplicates conversion dereferences it.
                down.Add(packConfiguration.purchaseType == PackPurchaseType.Points
                    ? ConvertToRegularPacksModel(packConfiguration)
                    : ConvertToDuplicatePacksModel(packConfiguration, packProgress)
                );
            }

            return down;
        }

        /// <summary>
        /// A regular pack carries only its id, promos and price, with no progress data.
        /// </summary>
        private static PackModelBase ConvertToRegularPacksModel(PackDto configurationDto)
        {
            return new RegularPackModel(
                configurationDto.id,
                configurationDto.promos.SelectArraySafe(CreatePackElementModel),
                configurationDto.price
            );
        }

        /// <summary>
        /// progressDto must be non-null. Its current count and ready-for-purchase packs are read
        /// directly.
        /// </summary>
        private static PackModelBase ConvertToDuplicatePacksModel(PackDto configurationDto, PackProgressDto progressDto)
        {
            return new DuplicatesPackModel(
                configurationDto.id,
                configurationDto.promos.SelectArraySafe(CreatePackElementModel),
                progressDto.current,
                configurationDto.price,
                progressDto.readyForPurchasePacks
            );
        }
    }
}
