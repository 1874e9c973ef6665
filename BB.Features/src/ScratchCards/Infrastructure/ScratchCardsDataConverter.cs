/*
 * Turns Scratch Cards server responses into client models, for both the game state request and the
 * card spend request. ToChallengeModel and ToSpendModel are the entry points; each passes nested
 * DTOs through small private mappers for cards, tiles, pay tables, rewards, timers and
 * progression. The progress map models are built from milestone DTOs, where each milestone starts
 * where the previous one ends. On a successful spend, MapTiles then stamps each summary entity
 * with the index of a matching tile on the card. Features are the only part that needs injected
 * state: they go through the feature factory.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BB.Features.Feed.Model;
using BB.Features.FeaturedSystem.Dto;
using BB.Features.FeaturedSystem.Features;
using BB.Features.FeaturedSystem.Features.Model;
using BB.Features.Models.Rewards;
using BB.Features.Rewards.Converters;
using BB.Features.SaveUpGame;
using BB.Features.ScratchCards.Communication;
using BB.Features.ScratchCards.Communication.Dto;
using BB.Features.ScratchCards.Models;
using BB.Features.ScratchCards.ProgressMap.Models;
using BB.MonosyneExt;
using BB.Utils;
using Core.Utils;
using static BB.Utils.EnumerableExtensions;

namespace BB.Features.ScratchCards.Infrastructure
{
    internal class ScratchCardsDataConverter : IScratchCardsDataConverter
    {
        /// <summary>
        /// The total length of the progress map, passed to ProgressMapModel together with the level
        /// progress from the server.
        /// </summary>
        private const int FullMapSize = 100;

        private readonly IFeatureFactory _featureFactory;

        public ScratchCardsDataConverter(IFeatureFactory featureFactory)
        {
            _featureFactory = featureFactory;
        }

        public ScratchCardsModel ToChallengeModel(ScratchCardsGetDataResponse dto)
        {
            // The game data and the card list are required unless the game is under maintenance or
            // expired; in those two states either may be null, and the model is built with the
            // parts that exist.
            if (dto.status.NotIn(SaveUpGameStatus.UnderMaintenance, SaveUpGameStatus.Expired))
            {
                if (dto.game_data == null)
                {
                    throw new ArgumentNullException(nameof(dto.game_data));
                }

                if (dto.reveal_cards == null)
                {
                    throw new ArgumentNullException(nameof(dto.reveal_cards));
                }
            }

            // With no reveal cards, the shared empty array is used instead of a fresh allocation.
            var revealCards = dto.reveal_cards.IsNullOrEmpty()
                ? Array<ScratchCardsCardModel>.Empty
                : dto.reveal_cards.Select(ToRevealCardModel)
                     .ToArray(dto.reveal_cards.Length);

            var timer = ToTimerModel(dto.timer);
            // Game data can be null here only for the maintenance or expired statuses, since the
            // check above throws in every other case.
            var gameData = dto.game_data != null ? ToGameDataModel(dto.game_data) : null;
            var features = GetFeatures(dto.features);
            // When rotation_rewards is null, the null-conditional operator passes null through to
            // the model instead of an empty list.
            var rotationRewards = dto.rotation_rewards?.Select(r => r.ToModel())
                                                      .ToList(dto.rotation_rewards.Length);

            return new ScratchCardsModel(dto.save_up_id, gameData, revealCards, timer, features, rotationRewards, dto.status);
        }

        public ScratchCardsSpendModel ToSpendModel(ScratchCardsSpendResponse dto)
        {
            // Features are mapped before the status check, so even a failed spend returns them
            // through the short constructor at the end.
            var features = GetFeatures(dto.features);

            // The full result is built only for Success. Here outcome, tiles, pay_table, game_data
            // and progressive_rewards must all be non-null, because each is used without a null
            // check.
            if (dto.status == SaveUpGameStatus.Success)
            {
                var summary = dto.outcome
                                 .Select(ToSummaryItemModel)
                                 .ToArray(dto.outcome.Length);

                var cardTiles = dto.tiles
                                   .Select(ToCardEntityModel)
                                   .ToArray(dto.tiles.Length);

                var lootTable = dto.pay_table
                                   .Select(ToLootTableItemModel)
                                   .ToArray(dto.pay_table.Length);

                var progressiveRewards = ToProgressiveRewardsModel(dto.progressive_rewards);

                var feedPost = Feedpost.FromBragInfo(dto.brag_info);

                var rewards = dto.rewards.IsNullOrEmpty()
                    ? Array<RewardModel>.Empty
                    : dto.rewards.Select(r => r.ToModel())
                         .ToArray(dto.rewards.Length);

                // Must run before the model is built. It writes Index on every tile and on every
                // summary entity, and these are the same objects that go into the returned model.
                MapTiles(summary, cardTiles);

                return new ScratchCardsSpendModel((SaveUpGameType)dto.game_template_id,
                    dto.save_up_id,
                    ToGameDataModel(dto.game_data),
                    cardTiles,
                    summary,
                    lootTable,
                    progressiveRewards,
                    features,
                    feedPost,
                    dto.card_index,
                    dto.status,
                    rewards,
                    ToWidgetRewardsModel(dto.progressive_rewards.bcs_widget_rewards));
            }

            // Any status other than Success yields a model that carries only the status and the
            // features.
            return new ScratchCardsSpendModel(dto.status, features);
        }

        public IReadOnlyCollection<FeatureModel> ToFeatureModels(IReadOnlyCollection<FeatureDto> features)
        {
            return GetFeatures(features);
        }
        
        public ProgressMilestoneModel[] ToProgressMilestoneModels(ScratchCardsProgressionDto dto)
        {
            // Each milestone covers a span of the map. The first starts at 0, and each later one
            // starts at the EndPosition of the milestone built just before it, so the loop has to
            // run in array order.
            var milestones = new ProgressMilestoneModel[dto.milestones.Length];

            for (var i = 0; i < milestones.Length; i++)
            {
                var dtoMilestone = dto.milestones[i];
                milestones[i] = new ProgressMilestoneModel(i == 0 ? 0 : milestones[i - 1].EndPosition, dtoMilestone.map_position,
                    GetMilestoneStatus(dtoMilestone),
                    dtoMilestone.rewards.SelectArray(r => r.ToModel()),
                    dtoMilestone.progress_bar_rewards.SelectArray(r => r.ToModel()));
            }

            return milestones;
        }

        private IReadOnlyCollection<FeatureModel> GetFeatures(IReadOnlyCollection<FeatureDto> features)
        {
            // An empty feature collection maps to the shared empty array, without calling the
            // factory.
            if (features.IsNullOrEmpty())
            {
                return Array<FeatureModel>.Empty;
            }
            
            // Each feature DTO is created through the factory, and the output keeps the input
            // order.
            return features.Select(_featureFactory.Create)
                                                         .ToArray(features.Count);
        }

        private static ScratchCardsLootTableItemModel ToLootTableItemModel(ScratchCardsPaytableItemDto dto)
        {
            var cards = dto.entities
                           .Select(ToCardEntityModel)
                           .ToArray(dto.entities.Length);

            // With no rewards object the current reward is null. If rewards exists, current must
            // hold at least one item, because First throws on an empty sequence.
            var currentReward = dto.rewards?.current.First()
                                           .ToModel();

            // Only the first old reward is kept; a missing or empty old list gives null.
            var oldReward = dto.rewards?.old?.FirstOrDefault()
                                             ?.ToModel();

            var payout = new ScratchCardsPayoutModel(cards, currentReward, oldReward);

            return new ScratchCardsLootTableItemModel(payout);
        }

        private static ScratchCardsSummaryItemModel ToSummaryItemModel(ScratchCardsSummaryItemDto dto)
        {
            var entities = dto.entities.Select(ToCardEntityModel)
                              .ToArray(dto.entities.Length);

            // Only the first rewards view entry is used. An empty list gives null.
            var rewardsView = dto.rewards_view.Select(r => r.ToModel())
                                 .FirstOrDefault();

            var currentRewards = dto.rewards.current.Select(r => r.ToModel())
                                    .ToArray(dto.rewards.current.Length);

            // A null old list stays null, not an empty array.
            var oldRewards = dto.rewards.old?.Select(r => r.ToModel())
                                             .ToArray(dto.rewards.old.Length);

            return new ScratchCardsSummaryItemModel(entities, rewardsView, currentRewards, oldRewards);
        }

        private static ScratchCardsCardModel ToRevealCardModel(ScratchCardsCardDto dto)
        {
            var subGamePrice = new ScratchCardsSubGamePriceModel(dto.price, dto.old_price);

            var lootTable = dto.pay_table
                               .Select(ToLootTableItemModel)
                               .ToArray(dto.pay_table.Length);

            var maxWin = dto.max_win
                            .Select(r => r.ToModel())
                            .ToArray(dto.max_win.Length);
            
            // promo_badge has to be present even when show_promo_badge is false, since it is read
            // without a null check. Its first reward, or null, becomes the badge reward.
            var promoBadgeReward = dto.promo_badge.rewards.Select(r => r.ToModel())
                .FirstOrDefault();
            var promoEndTime = dto.promo_badge.end_time?.ToDateTime();
            
            return new ScratchCardsCardModel(dto.card_id,
                dto.title,
                dto.type,
                subGamePrice,
                dto.show_promo_badge,
                lootTable,
                maxWin,
                promoBadgeReward,
                promoEndTime);
        }

        private static ScratchCardsCardEntityModel ToCardEntityModel(ScratchCardsCardEntityDto dto)
        {
            // A tile with no reward gets a null reward model.
            return new ScratchCardsCardEntityModel(dto.type, dto.reward?.ToModel());
        }

        private static ScratchCardsTimerModel ToTimerModel(ScratchCardsTimerDto dto)
        {
            // A missing timer gives a null timer model instead of an exception.
            if (dto == null)
            {
                return null;
            }

            return new ScratchCardsTimerModel(dto.date_end.ToDateTime());
        }

        private ScratchCardsDataModel ToGameDataModel(ScratchCardsDataDto dto)
        {
            // The milestone count comes from the length of the milestones array, and the same
            // progression DTO also builds the progress map.
            return new ScratchCardsDataModel(
                dto.balance,
                dto.tutorial_seen,
                dto.progression.round.number,
                dto.progression.round.progress,
                dto.progression.milestones.Length,
                dto.progression.completed_count,
                dto.theme_id,
                ToProgressionModel(dto.progression));
        }

        private ProgressMapModel ToProgressionModel(ScratchCardsProgressionDto dto)
        {
            return new ProgressMapModel(dto.level.progress, FullMapSize, ToProgressMilestoneModels(dto));
        }
        
        private ScratchCardsProgressiveRewardsModel ToProgressiveRewardsModel(ScratchCardsProgressiveRewardsDto dto)
        {
            return new ScratchCardsProgressiveRewardsModel(dto.rewards_view.Select(r => r.ToModel())
                                               .ToList(dto.rewards_view.Length),
                dto.rewards.Select(r => r.ToModel())
                   .ToList(dto.rewards.Length));
        }

        /// <summary>
        /// Matches summary entities to card tiles by type tag. The nth entity with a given tag in a
        /// summary item gets the index of the nth tile with that tag on the card. Example: tiles A,
        /// B, A give A the indexes 0 and 2; a summary item with A, A gets 0 and then 2.
        /// </summary>
        private static void MapTiles(ScratchCardsSummaryItemModel[] outcome, ScratchCardsCardEntityModel[] cardTiles)
        {
            var tilesByTag = new Dictionary<string, List<ScratchCardsCardEntityModel>>();

            for (var i = 0; i < cardTiles.Length; i++)
            {
                var tile = cardTiles[i];
                // Each tile's position in the card array becomes its Index, and the tag lists are
                // filled in that same order.
                tile.Index = i;
                if (!tilesByTag.TryGetValue(tile.TypeTag, out var list))
                {
                    list           = new List<ScratchCardsCardEntityModel>();
                    tilesByTag[tile.TypeTag] = list;
                }

                list.Add(tile);
            }

            foreach (var summaryItem in outcome)
            {
                // A new counter for each summary item, so separate outcomes can point to the same
                // tiles.
                var counter = new Dictionary<string, int>();
                foreach (var entity in summaryItem.Entities)
                {
                    // On first sight of a tag, TryGetValue leaves count at 0, which selects the
                    // first tile with that tag.
                    if (!counter.TryGetValue(entity.TypeTag, out var count))
                    {
                        counter[entity.TypeTag] = 0;
                    }

                    // A tag that has no tile throws KeyNotFoundException, and more entities than
                    // tiles for a tag throws ArgumentOutOfRangeException.
                    entity.Index = tilesByTag[entity.TypeTag][count].Index;
                    counter[entity.TypeTag]++;
                }
            }
        }
        
        private static ProgressMilestoneState GetMilestoneStatus(ScratchCardsMilestoneDto milestone)
        {
            // is_active takes priority: an active milestone is Active even if it is also marked
            // completed. An inactive milestone is Completed or Inactive, depending on
            // is_completed.
            if (!milestone.is_active)
            {
                return milestone.is_completed ? ProgressMilestoneState.Completed : ProgressMilestoneState.Inactive;
            }

            return ProgressMilestoneState.Active;
        }
        private static ScratchCardsWidgetRewardsModel ToWidgetRewardsModel(ScratchCardsWidgetRewardsDto dto)
        {
            // Maps the current and final widget rewards into two separate arrays. The caller
            // passes bcs_widget_rewards without a null check.
            return new ScratchCardsWidgetRewardsModel(dto.current_rewards.SelectArray(r => r.ToModel()), dto.final_rewards.SelectArray(r => r.ToModel()));
        }
    }
}
