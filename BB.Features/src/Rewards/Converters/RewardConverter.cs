/*
 * Turns reward DTOs into RewardModel objects, building the nested RewardOptionsModel from
 * whichever option sections the DTO carries. A SkuRewardDto is first rebuilt as a RewardDto, so
 * both entry points follow the same path through Convert(RewardDto) and then ConvertOptions.
 * ConvertOptions calls back into Convert for nested reward lists, so conversion recurses as deep
 * as the DTOs nest. The three injected converters are held read-only and used only when their
 * matching option section is present.
 */
using System;
using System.Linq;
using BB.Features.Chef.Domain.Models;
using BB.Features.Chef.External.Tips.Infrastructure;
using BB.Features.Chef.Infrastructure.Communication.Dto;
using BB.Features.Communication.Rewards.Dto;
using BB.Features.FeaturedDocks.Models;
using BB.Features.FeaturedSystem.Actions.Model;
using BB.Features.FeaturedSystem.GameLinks;
using BB.Features.GradualUnlock.Infrastructure;
using BB.Features.Models.Rewards;
using BB.Features.PlayerTournament.Communication.Model;
using BB.MonosyneExt;
using BB.Utils;

namespace BB.Features.Rewards.Converters
{
    /// <summary>
    /// Stateless apart from its injected collaborators, so one instance can serve repeated
    /// conversions; nested rewards reuse the same instance through recursion.
    /// </summary>
    public class RewardConverter : IRewardConverter
    {
        /// <summary>
        /// Subtracted from a SKU id to get the numeric RewardType, so skuId 1400005 becomes
        /// RewardType value 5.
        /// </summary>
        private const int BingoSkuIdOffset = 1400000;
        /// <summary>
        /// Used only inside ConvertOptions: style UI for StyleUi and tournament configs, gradual
        /// unlock for the trigger model, game link for card discount boosts.
        /// </summary>
        private readonly StyleUi.IStyleUiConverter _styleUiConverter;
        private readonly IGradualUnlockConverter _gradualUnlockConverter;
        private readonly IGameLinkActionConverter _gameLinkActionConverter;

        #region Constructors

        /// <summary>
        /// Stores the dependencies without null checks, so a missing one only surfaces when a DTO
        /// carries the option section that needs it.
        /// </summary>
        public RewardConverter(StyleUi.IStyleUiConverter styleUiConverter, 
            IGradualUnlockConverter gradualUnlockConverter, 
            IGameLinkActionConverter gameLinkActionConverter)
        {
            this._styleUiConverter = styleUiConverter;
            this._gradualUnlockConverter = gradualUnlockConverter;
            this._gameLinkActionConverter = gameLinkActionConverter;
        }

        #endregion
		
        /// <summary>
        /// Copies the top-level fields, then converts options only when the DTO has them; without
        /// options the model's Options keeps whatever default RewardModel gives it.
        /// </summary>
        public RewardModel Convert(RewardDto dto)
        {
            // A missing item_id becomes -1 rather than 0, so callers can tell "no item" apart from
            // item 0.
            RewardModel rewardModel = new RewardModel
            {
                Id = dto.Id,
                GroupId = dto.GroupId,
                Event = dto.event_id,
                Type = dto.type_id,
                Amount = dto.amount,
                ItemId = dto.item_id ?? -1
            };
			
            if (dto.options != null)
            {
                // May recurse back into Convert for nested rewards (Rewards and ChooseYourReward),
                // so a deep reward tree is converted here in full.
                RewardOptionsModel options = this.ConvertOptions(dto.options);

                // For container rewards album_reward_amount replaces the top-level amount when
                // set: amount 1 with album_reward_amount 10 gives Amount 10, while a null
                // album_reward_amount keeps 1.
                if (rewardModel.Type == RewardType.RewardContainer)
                {
                    rewardModel.Amount = dto.options.album_reward_amount ?? rewardModel.Amount;
                }

                rewardModel.Options = options;
            }

            return rewardModel;
        }

        /// <summary>
        /// Only skuId, amount, eventId, itemId and the style UI option carry over; Id and GroupId
        /// stay at their RewardDto defaults. Delegating to Convert(RewardDto) applies the same -1
        /// item rule and options handling.
        /// </summary>
        public RewardModel Convert(SkuRewardDto dto)
        {
            // The subtraction result is cast straight to the enum, so skuId 1400003 yields
            // RewardType value 3 whether or not that value is a named member.
            var rewardDto = new RewardDto
            {
                type_id = (RewardType)(dto.skuId - BingoSkuIdOffset),
                amount = dto.amount,
                event_id = (RewardEvent)dto.eventId,
                item_id = dto.itemId
            };
            // The rebuilt options hold only style_ui, so every other option field reaches
            // ConvertOptions at its RewardOptionsDto default, and a container reward keeps its SKU
            // amount because album_reward_amount is unset.
            if (dto.options != null)
            {
                rewardDto.options = new RewardOptionsDto
                {
                    style_ui = dto.options.styleUi
                };
            }

            return Convert(rewardDto);
        }

        /// <summary>
        /// Works in two stages: an object initializer copies plain fields, then a chain of guarded
        /// blocks fills properties from nullable values and nested sections. A block whose source
        /// is absent does nothing, leaving that property at its RewardOptionsModel default.
        /// </summary>
        private RewardOptionsModel ConvertOptions(RewardOptionsDto dto)
        {
            // Nested rewards go through Convert and stay null when the list is null, while ItemIds
            // falls back to an empty array. StyleUi and GradualUnlock are delegated only when
            // present. VipXpReward is built unconditionally from the XP and percentage values.
            // PromoEventType is a direct integer-to-enum cast.
            RewardOptionsModel rewardOptions = new RewardOptionsModel
            {
                OtherXp = dto.otherXP,
                BingoXp = dto.bingoXP,
                VipXpReward = new VipXpReward(dto.vipXP, dto.vipXpPercentage),
                Amount = dto.amount,
                Size = dto.size,
                Type = dto.type,
                OriginalAmount = dto.originalAmount,
                Brag = dto.brag,
                FirstPurchase = dto.first_purchase,
                HoursPurchased = dto.hours_purchased,
                SecondsPurchased = dto.seconds_purchased,
                BaseTimestamp = dto.base_timestamp,
                RewardString = dto.reward_string,
                CollectionItemId = dto.collection_id,
                CityId = dto.city_id,
                InstanceName = dto.instanceName,
                InitialAmount = dto.initial_amount,
                Multiplier = dto.multiplier,
                SetId = dto.set_id,
                AlbumId = dto.album_id,
                StickerIndex = dto.sticker_index,
                ChefId = dto.restaurant_id,
                FirstDishReadyToCook = dto.first_dish_ready_to_cook,
                AssetType = dto.asset_type,
                AlbumSetId = dto.album_set_id,
                Rewards = dto.rewards?.SelectArray(Convert),
                IsNew = dto.is_new,
                IsIngredientFromUncookedDish = dto.isIngredientFromUncookedDish,
                CreditsReward = dto.credits_reward,
                Title = dto.title,
                Description = dto.description,
                Sector = dto.sector,
                FromChest = dto.from_chest,
                ExpirationDays = dto.expiration_days,
                BaseAmount = dto.base_amount,
                LootTableId = dto.loot_table_id,
                LootTableItemId = dto.loot_table_item_id,
                LootPackageId = dto.loot_package_id,
                PromoEventType = (CityEvents.Models.RoomEventTypes)dto.promo_event_type_id,
                IsStarFeatureEnabled = dto.isStarFeatureEnabled,
                JackpotTileAmount = dto.jackpot_start_amount,
                IsTradable = dto.is_tradable,
                SkinName = dto.skin_name,
                IsSpecialIngredient = dto.isSpecialIngredient,
                IsFeaturedIngredient = dto.isFeaturedIngredient,
                IngredientSignatureState = dto.ingredientSignatureState,
                Asset = dto.asset,
                ShareByDefault = dto.shareByDefault,
                ItemIds = dto.item_ids ?? Core.Utils.Array<int>.Empty,
                FeatureId = dto.feature_id,
                FeatureUniqueId = dto.feature_uid,
                ShowConfirmation = dto.show_confirmation,
                ChestSummaryOrder = dto.chest_summary_order,
                MilestoneId = dto.milestone_id,
                DiceMetaChallengeProgressPoints = dto.dtc_meta_challenge_points,
                IsExtraLoot = dto.is_extra_loot,
                StyleUi = dto.style_ui != null ? this._styleUiConverter.ConvertToStyleUiModel(dto.style_ui) : null,
                IsBigWinJackpot = dto.is_jackpot,
                AvailableInStore = dto.visible_in_store,
                AvailableInBcsIndicationArea = dto.visible_on_bcs,
                StagedChestUuid = dto.staged_chest_uuid,
                IngredientShufflesAmount = dto.staged_chest_ingredient_shuffles_amount,
                IsLeaderBoardUnlocked = dto.is_leader_board_unlocked,
                RecoveryId = dto.recovery_id,
                Ftue = dto.ftue,
                HideShareRewardPopup = dto.hide_share_reward_popup,
                GradualUnlock = dto.gradualUnlock != null
                    ? this._gradualUnlockConverter.ToTriggerModel(dto.gradualUnlock)
                    : null
            };

            // Nullable scalars are applied only when they have a value; rarity is cast from its
            // integer to RewardRarity.
            if (dto.rarity.HasValue)
            {
                rewardOptions.Rarity = (RewardRarity)dto.rarity.Value;
            }

            if (dto.date_expiration.HasValue)
            {
                rewardOptions.DateExpiration = dto.date_expiration.Value;
            }

            if (dto.inventory_round_id.HasValue)
            {
                rewardOptions.InventoryRoundId = dto.inventory_round_id.Value;
            }

            if (dto.item_id.HasValue)
            {
                rewardOptions.ItemId = dto.item_id.Value;
            }

            if (dto.empty_prize.HasValue)
            {
                rewardOptions.EmptyPrize = dto.empty_prize.Value;
            }
			
            // Comparing a nullable to null here behaves the same as the HasValue checks above; the
            // level is cast to CityTier.
            if (dto.city_level != null)
            {
                rewardOptions.CityTier = (City.Models.CityTier) dto.city_level.Value;
            }
			
            if (dto.mode_id != null)
            {
                rewardOptions.ModeId = dto.mode_id.Value;
            }
			
            // The flag type goes through CardInfo.ToBadgeType, while the counts are copied
            // unchanged.
            if (dto.featured_dock_top_item != null)
            {
                rewardOptions.FeaturedDockTopItem = new FeaturedDockTopItem(
                    CardInfo.ToBadgeType(dto.featured_dock_top_item.flag_type),
                    dto.featured_dock_top_item.new_count,
                    dto.featured_dock_top_item.max_available_card_order
                );
            }
			
            if (dto.reward_mode_number != null)
            {
                rewardOptions.RewardModeNumber = dto.reward_mode_number.Value;
            }

            // Round, enabled flag and cap flag are passed positionally, so their order must match
            // the RecompleteInfo constructor.
            if (dto.recompletion != null)
            {
                rewardOptions.Recomplete = new RecompleteInfo(dto.recompletion.round,
                    dto.recompletion.is_enabled, dto.recompletion.is_cap_reached);
            }

            // This and the mini-game blocks that follow share one shape: each present section
            // becomes its own options model from an id, a theme, an item type and points, and
            // sections are independent, so several can be set at once.
            if (dto.meta_challenge != null)
            {
                rewardOptions.MetaChallenge = new MetaChallengeOptionsModel(dto.meta_challenge.id, dto.meta_challenge.item_type, dto.meta_challenge.points);
            }

            if (dto.save_up != null)
            {
                rewardOptions.ScratchCards = new ScratchCardsOptionsModel(dto.save_up.id, dto.save_up.theme_id, dto.save_up.item_type, dto.save_up.points);
            }

            if (dto.blast != null)
            {
                rewardOptions.Blast = new BlastOptionsModel(dto.blast.id, dto.blast.theme_id, dto.blast.item_type, dto.blast.points);
            }

            if (dto.dice != null)
            {
                rewardOptions.Dice = new DiceOptionsModel(dto.dice.id, dto.dice.theme_name, dto.dice.item_type, dto.dice.points);
            }
            
            if (dto.coloring != null)
            {
                rewardOptions.Coloring = new ColoringOptionsModel(dto.coloring.id, dto.coloring.themeId, dto.coloring.itemType, dto.coloring.points, dto.coloring.packKey, dto.coloring.packName);
            }
            
            if (dto.craft != null)
            {
                rewardOptions.Craft = new CraftOptionsModel(dto.craft.id, dto.craft.themeName, dto.craft.itemType, dto.craft.points);
            }

            if (dto.market != null)
            {
                // Reads duration and percentage through market.data without a check, so a market
                // section must arrive with data filled in.
                rewardOptions.Market = new MarketPromotionOptionsModel(dto.market.themeName, dto.market.type, dto.market.data.duration, dto.market.data.percentage, dto.market.points);
            }

            if (dto.hidden_objects != null)
            {
                rewardOptions.HiddenObjects = new HiddenObjectsOptionsModel(dto.hidden_objects.id, dto.hidden_objects.themeId, dto.hidden_objects.itemType, dto.hidden_objects.points);
            }

            // The numeric tournament id is stored as a string, and configs are mapped through the
            // style UI converter, with null configs staying null.
            if (dto.player_tournament != null)
            {
                rewardOptions.PlayerTournament = new PlayerTournamentOptionsModel(
                    dto.player_tournament.id.ToString(),
                    dto.player_tournament.item_type,
                    dto.player_tournament.points,
                    dto.player_tournament.theme_id,
                    dto.player_tournament.inflow_type,
                    dto.player_tournament.configs?.SelectArray(_styleUiConverter.ConvertToConfigsModel));
            }

            // The boost model is created even without a game link action, in which case it holds a
            // null action.
            if (dto.cardDiscountBoost != null)
            {
                GameLinkAction gameLinkAction = null;
                if (dto.cardDiscountBoost.gameLinkAction != null)
                {
                    gameLinkAction = this._gameLinkActionConverter.Convert(
                        dto.cardDiscountBoost.gameLinkAction.asset,
                        dto.cardDiscountBoost.gameLinkAction.scene
                    );
                }
                rewardOptions.CardDiscountBoost = new CardDiscountBoostOptionModel(
                    gameLinkAction
                );
            }			

            if (dto.chest_type.HasValue)
            {
                rewardOptions.ChestType = (ChestType)dto.chest_type.Value;
            }

            // A null skin leaves ChestSkin untouched instead of overwriting a default.
            if (dto.chest_skin != null)
            {
                rewardOptions.ChestSkin = dto.chest_skin;
            }

            // Each staged chest entry is mapped in order, and the array is sized to the source
            // length.
            if (dto.staged_chest != null)
            {
                rewardOptions.StagedChestOptions = dto.staged_chest
                    .Select(s => new StagedChestRewardOptionsModel(s.chest_type, s.chest_asset, s.amount, s.chest_name))
                    .ToArray(
                        dto.staged_chest.Length
                    );
            }

            if (dto.chef_store_benefit != null)
            {
                rewardOptions.ChefStoreBenefit = new ChefStoreBenefitOptionsModel(
                    dto.chef_store_benefit.tierId,
                    dto.chef_store_benefit.benefitPercentage,
                    dto.chef_store_benefit.isExtraMultiplier);
            }

            if (dto.chef_tier_progress != null)
            {
                rewardOptions.ChefTierProgress = new ChefTierProgressModel(dto.chef_tier_progress.previous_tier_progress,
                    dto.chef_tier_progress.previous_tier_points, dto.chef_tier_progress.required_tier_points);
            }

            // Only the pantry pass benefit is optional here; previous_hourly_chest and
            // previous_extra_dish_reward are read directly, so a tier-up section needs both.
            // Timestamps go through ToDateTime and secondsDuration becomes a TimeSpan, so 3600
            // gives one hour. The fourth benefit argument here is nextCollectTime, whereas the
            // top-level benefit block passes cooldownTime.
            if (dto.chef_tier_up != null)
            {
                var pantryPassBenefitRewardOptions = dto.chef_tier_up.pantry_pass_benefit == null ? null : 
                    new PantryPassBenefitRewardOptionsModel(
                        dto.chef_tier_up.pantry_pass_benefit.id,
                        dto.chef_tier_up.pantry_pass_benefit.amount,
                        dto.chef_tier_up.pantry_pass_benefit.endTime.ToDateTime(),
                        dto.chef_tier_up.pantry_pass_benefit.nextCollectTime.ToDateTime(),
                        dto.chef_tier_up.pantry_pass_benefit.tierId,
                        TimeSpan.FromSeconds(dto.chef_tier_up.pantry_pass_benefit.secondsDuration)
                    );

                rewardOptions.ChefTierLevelUpOptions = new ChefTierLevelUpOptionsModel(
                    dto.chef_tier_up.previous_hourly_chest.ToModel(),
                    new ChefExtraDishRewardOptionsModel(
                        dto.chef_tier_up.previous_extra_dish_reward.percent,
                        dto.chef_tier_up.previous_extra_dish_reward.percentTotal,
                        dto.chef_tier_up.previous_extra_dish_reward.duration,
                        dto.chef_tier_up.previous_extra_dish_reward.endDate
                        ), 
                    pantryPassBenefitRewardOptions
                    );
            }

            // Copies the extra dish reward fields positionally, in the same order as the tier-up
            // block uses for the previous reward.
            if (dto.extra_dish_reward != null)
            {
                rewardOptions.ChefExtraDishRewardOptions = new ChefExtraDishRewardOptionsModel(
                    dto.extra_dish_reward.percent,
                    dto.extra_dish_reward.percentTotal,
                    dto.extra_dish_reward.duration,
                    dto.extra_dish_reward.endDate
                );
            }

            // Chef tips use a static converter rather than an injected one.
            if(dto.chef_tip != null)
                rewardOptions.ChefTip = ChefTipConverter.ToChefExternalTipModel(dto.chef_tip);
            
            // secondsDuration becomes a TimeSpan, so 86400 gives one day, while endTime is
            // converted to a DateTime.
            if (dto.pantry_pass != null)
            {
                rewardOptions.PantryPass = new PantryPassRewardOptionsModel(
                    dto.pantry_pass.id,
                    dto.pantry_pass.amount,
                    dto.pantry_pass.endTime.ToDateTime(),
                    TimeSpan.FromSeconds(dto.pantry_pass.secondsDuration)
                );
            }

            // Same constructor as the tier-up benefit, with cooldownTime as the fourth argument.
            if (dto.pantry_pass_benefit != null)
            {
                rewardOptions.PantryPassBenefit = new PantryPassBenefitRewardOptionsModel(
                    dto.pantry_pass_benefit.id,
                    dto.pantry_pass_benefit.amount,
                    dto.pantry_pass_benefit.endTime.ToDateTime(),
                    dto.pantry_pass_benefit.cooldownTime.ToDateTime(),
                    dto.pantry_pass_benefit.tierId,
                    TimeSpan.FromSeconds(dto.pantry_pass_benefit.secondsDuration)
                );
            }

            // The offered rewards are converted recursively; unlike the Rewards list there is no
            // null-conditional, so set_rewards must be present whenever this section is.
            if (dto.choose_your_reward != null)
            {
                rewardOptions.ChooseYourReward = new ChooseYourRewardOptionsModel(
                    dto.choose_your_reward.uuid,
                    dto.choose_your_reward.skin_path,
                    dto.choose_your_reward.set_rewards.SelectArray(Convert)
                );
            }

            // Holds only display and selection identifiers; no nested rewards are converted for a
            // choice.
            if (dto.choose_your_reward_choice != null)
            {
                rewardOptions.ChooseYourRewardChoice = new ChooseYourRewardChoiceOptionsModel(
                    dto.choose_your_reward_choice.skin_path,
                    dto.choose_your_reward_choice.set_option_id,
                    dto.choose_your_reward_choice.hidden_reward_skin_id
                );
            }

            // Follows the same id, theme, item type and points pattern as the other mini-game
            // sections.
            if (dto.pickPack != null)
            {
                rewardOptions.PickPack = new PickPackOptionsModel(dto.pickPack.id, dto.pickPack.themeName, dto.pickPack.itemType, dto.pickPack.points);
            }

            if (dto.pvp != null)
            {
                rewardOptions.Pvp = new PvpOptionsModel(dto.pvp.id, dto.pvp.themeName, dto.pvp.itemType, dto.pvp.points);
            }
            
            if (dto.pickCrab != null)
            {
                rewardOptions.PickCrab = new PickCrabOptionsModel(dto.pickCrab.id, dto.pickCrab.themeName, dto.pickCrab.itemType, dto.pickCrab.points);
            }

            // The remaining time in seconds becomes a TimeSpan, so 90 gives one and a half
            // minutes, alongside the absolute expiry converted with ToDateTime.
            if (dto.collection_pass != null)
            {
                rewardOptions.CollectionPass =
                    new CollectionPassOptionsModel(dto.collection_pass.id,
                        dto.collection_pass.expiration_time_utc.ToDateTime(),
                        TimeSpan.FromSeconds(dto.collection_pass.time_left_sec));
            }

            // The same options instance is attached to its reward by Convert, including any nested
            // rewards built during this call.
            return rewardOptions;
        }
    }
}
