/*
 * Turns reward DTOs received from the server into RewardModel instances. ToModel copies the
 * top-level fields and, only when the DTO carries options, hands them to ConvertOptions.
 * ConvertOptions copies the flat option fields in one initializer and then fills each nullable
 * value or nested option group behind its own null check. Nested reward lists inside the options
 * are converted by calling ToModel again, so conversion recurses to any depth the DTO has. The
 * class holds no state, so calls are independent of each other.
 */
using System;
using System.Linq;
using BB.Features.Chef.Infrastructure.Communication.Dto;
using BB.Features.CityEvents.Models;
using BB.Features.Communication.Rewards.Dto;
using BB.Features.Models.Rewards;
using BB.Features.StyleUi;
using BB.MonosyneExt;
using BB.Utils;

namespace BB.Features.Rewards.Converters
{
    /// <summary>
    /// Utility class for converting a <see cref="RewardDto"/> to a <see cref="RewardModel"/> and
    /// <see cref="RewardOptionsDto"/> to <see cref="RewardOptionsModel"/>.
    /// </summary>
    public static class RewardDataConverter
    {
        /// <summary>
        /// Converts an instance of <see cref="RewardDto"/> to <see cref="RewardModel"/>.
        /// </summary>
        /// <param name="this">
        /// The <see cref="RewardDto"/> to be converted to <see cref="RewardModel"/>.
        /// </param>
        /// <returns>
        /// The instance of <see cref="RewardModel"/> that was converted from the given
        /// <see cref="RewardDto"/>.
        /// </returns>
        public static RewardModel ToModel(this RewardDto @this)
        {
            // A null item_id becomes -1. For example, null gives ItemId -1 and 42 gives 42. Amount
            // starts from the DTO amount and may be replaced below for reward containers.
            var result = new RewardModel
            {
                Id = @this.Id,
                GroupId = @this.GroupId,
                Event = @this.event_id,
                Type = @this.type_id,
                Amount = @this.amount,
                ItemId = @this.item_id ?? -1
            };

            // Without options, Options keeps whatever default RewardModel gives it, and the
            // container amount override below is skipped.
            if (@this.options != null)
            {
                var options = ConvertOptions(@this.options);

                // Only RewardContainer rewards take album_reward_amount, and only when it is set.
                // For example, amount 1 with album_reward_amount 5 gives Amount 5, while a null
                // album_reward_amount leaves 1. Other reward types ignore the field.
                if (result.Type == RewardType.RewardContainer)
                {
                    result.Amount = @this.options.album_reward_amount ?? result.Amount;
                }

                result.Options = options;
            }

            return result;
        }

        /// <summary>
        /// Converts previously created instance of <see cref="RewardOptionsDto"/> into
        /// <see cref="RewardOptionsModel"/>.
        /// </summary>
        /// <param name="dto">
        /// The <see cref="RewardOptionsDto"/> to be converted to the <see cref="RewardOptionsModel"/>.
        /// </param>
        /// <returns>
        /// An instance of the <see cref="RewardOptionsModel"/> based on the given <see cref="RewardOptionsDto"/>.
        /// </returns>
        private static RewardOptionsModel ConvertOptions(RewardOptionsDto dto)
        {
            // Nested rewards recurse through ToModel, and a null rewards list stays null. A null
            // item_ids becomes an empty array, so consumers can enumerate ItemIds without a null
            // check. VipXpReward combines the vipXP and vipXpPercentage fields into one value. The
            // enum cast on promo_event_type_id keeps the raw number even when no named
            // RoomEventTypes member matches it.
            var options = new RewardOptionsModel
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
                Rewards = dto.rewards?.Select(x => x.ToModel()).ToArray(),
                RewardString = dto.reward_string,
                CollectionItemId = dto.collection_id,
                CityId = dto.city_id,
                InstanceName = dto.instanceName,
                InitialAmount = dto.initial_amount,
                Multiplier = dto.multiplier,
                IsNew = dto.is_new,
                SetId = dto.set_id,
                AlbumId = dto.album_id,
                StickerIndex = dto.sticker_index,
                ChefId = dto.restaurant_id,
                IsIngredientFromUncookedDish = dto.isIngredientFromUncookedDish,
                CreditsReward = dto.credits_reward,
                Title = dto.title,
                Description = dto.description,
                Sector = dto.sector,
                FromChest = dto.from_chest,
                ExpirationDays = dto.expiration_days,
                BaseAmount = dto.base_amount,
                FirstDishReadyToCook = dto.first_dish_ready_to_cook,
                LootTableId = dto.loot_table_id,
                LootTableItemId = dto.loot_table_item_id,
                LootPackageId = dto.loot_package_id,
                PromoEventType = (RoomEventTypes)dto.promo_event_type_id,
                StyleUi = dto.style_ui?.ToModel(),
                IsStarFeatureEnabled = dto.isStarFeatureEnabled,
                IsBigWinJackpot = dto.is_jackpot,
                JackpotTileAmount = dto.jackpot_start_amount,
                IsTradable = dto.is_tradable,
                SkinName = dto.skin_name,
                IsSpecialIngredient = dto.isSpecialIngredient,
                IsFeaturedIngredient = dto.isFeaturedIngredient,
                IngredientSignatureState = dto.ingredientSignatureState,
                AvailableInStore = dto.visible_in_store,
                AvailableInBcsIndicationArea = dto.visible_on_bcs,
                Asset = dto.asset,
                AssetType = dto.asset_type,
                ShareByDefault = dto.shareByDefault,
                AlbumSetId = dto.album_set_id,
                StagedChestUuid = dto.staged_chest_uuid,
                IngredientShufflesAmount = dto.staged_chest_ingredient_shuffles_amount,
                ItemIds = dto.item_ids ?? Core.Utils.Array<int>.Empty,
                IsLeaderBoardUnlocked = dto.is_leader_board_unlocked,
                FeatureId = dto.feature_id,
                FeatureUniqueId = dto.feature_uid,
                RecoveryId = dto.recovery_id,
                ShowConfirmation = dto.show_confirmation,
                ChestSummaryOrder = dto.chest_summary_order,
                MilestoneId = dto.milestone_id,
                DiceMetaChallengeProgressPoints = dto.dtc_meta_challenge_points,
                IsExtraLoot = dto.is_extra_loot,
                Ftue = dto.ftue,
                HideShareRewardPopup = dto.hide_share_reward_popup,
            };

            // Each nullable field below is assigned only when it has a value, so the matching
            // model property otherwise keeps its default. Rarity is a plain enum cast of the
            // number.
            if (dto.rarity != null)
            {
                options.Rarity = (RewardRarity)dto.rarity.Value;
            }

            if (dto.date_expiration != null)
            {
                options.DateExpiration = dto.date_expiration.Value;
            }

            if (dto.inventory_round_id != null)
            {
                options.InventoryRoundId = dto.inventory_round_id.Value;
            }

            // Unlike the top-level ItemId, which falls back to -1, options.ItemId is left at its
            // default when item_id is null.
            if (dto.item_id != null)
            {
                options.ItemId = dto.item_id.Value;
            }

            if (dto.empty_prize != null)
            {
                options.EmptyPrize = dto.empty_prize.Value;
            }

            if (dto.city_level != null)
            {
                // city_level is cast straight to CityTier, so the server's level number must line
                // up with that enum's values.
                options.CityTier = (City.Models.CityTier)dto.city_level.Value;
            }

            if (dto.mode_id != null)
            {
                options.ModeId = dto.mode_id.Value;
            }

            if (dto.featured_dock_top_item != null)
            {
                // The flag type is translated to a badge type through CardInfo.ToBadgeType. The
                // new count and the maximum available card order are copied as they are.
                options.FeaturedDockTopItem = new FeaturedDockTopItem(
                    FeaturedDocks.Models.CardInfo.ToBadgeType(dto.featured_dock_top_item
                        .flag_type),
                    dto.featured_dock_top_item.new_count,
                    dto.featured_dock_top_item.max_available_card_order);
            }

            if (dto.reward_mode_number != null)
            {
                options.RewardModeNumber = dto.reward_mode_number.Value;
            }

            if (dto.recompletion != null)
            {
                options.Recomplete =
                    new RecompleteInfo(dto.recompletion.round, dto.recompletion.is_enabled,
                        dto.recompletion.is_cap_reached);
            }

            // Each feature block from here to the player tournament block becomes its own options
            // model only when present. Each model takes the block's id or theme together with its
            // item type and points.
            if (dto.meta_challenge != null)
            {
                options.MetaChallenge = new MetaChallengeOptionsModel(dto.meta_challenge.id,
                    dto.meta_challenge.item_type, dto.meta_challenge.points);
            }

            if (dto.save_up != null)
            {
                options.ScratchCards = new ScratchCardsOptionsModel(dto.save_up.id, dto.save_up.theme_id,
                    dto.save_up.item_type, dto.save_up.points);
            }

            if (dto.blast != null)
            {
                options.Blast = new BlastOptionsModel(dto.blast.id, dto.blast.theme_id, dto.blast.item_type,
                    dto.blast.points);
            }

            if (dto.dice != null)
            {
                options.Dice = new DiceOptionsModel(dto.dice.id, dto.dice.theme_name, dto.dice.item_type,
                    dto.dice.points);
            }

            if (dto.coloring != null)
            {
                options.Coloring = new ColoringOptionsModel(dto.coloring.id, dto.coloring.themeId,
                    dto.coloring.itemType, dto.coloring.points, dto.coloring.packKey, dto.coloring.packName);
            }

            if (dto.craft != null)
            {
                options.Craft =
                    new CraftOptionsModel(dto.craft.id, dto.craft.themeName, dto.craft.itemType, dto.craft.points);
            }

            if (dto.market != null)
            {
                // The duration and percentage come from dto.market.data, which is read without its
                // own null check. A market block is therefore expected to carry data.
                options.Market = new MarketPromotionOptionsModel(dto.market.themeName, dto.market.type,
                    dto.market.data.duration, dto.market.data.percentage, dto.market.points);
            }

            if (dto.hidden_objects != null)
            {
                options.HiddenObjects = new HiddenObjectsOptionsModel(dto.hidden_objects.id,
                    dto.hidden_objects.themeId, dto.hidden_objects.itemType, dto.hidden_objects.points);
            }

            if (dto.player_tournament != null)
            {
                // The tournament id is converted to a string for the model. A null configs list
                // stays null, and otherwise each config is converted through its own ToModel.
                options.PlayerTournament = new PlayerTournamentOptionsModel(
                    dto.player_tournament.id.ToString(),
                    dto.player_tournament.item_type,
                    dto.player_tournament.points,
                    dto.player_tournament.theme_id,
                    dto.player_tournament.inflow_type,
                    dto.player_tournament.configs?.SelectArray(c => c.ToModel()));
            }

            if (dto.cardDiscountBoost != null)
            {
                // A game link is built only when gameLinkAction exists and its asset parses as an
                // integer city id. For example, asset "12" links to city 12 in the given scene. A
                // missing action or a non-numeric asset leaves the link null, but
                // CardDiscountBoost is still set.
                FeaturedSystem.Actions.Model.GameLinkAction gameLinkAction = null;
                if (dto.cardDiscountBoost.gameLinkAction != null &&
                    int.TryParse(dto.cardDiscountBoost.gameLinkAction.asset, out var cityId))
                {
                    gameLinkAction = FeaturedSystem.Actions.Model.GameLinkAction.Create(
                        new City.GameLinks.Models.CityLinkActionData(cityId),
                        dto.cardDiscountBoost.gameLinkAction.scene);
                }

                options.CardDiscountBoost = new CardDiscountBoostOptionModel(gameLinkAction);
            }

            if (dto.chest_type != null)
            {
                options.ChestType = (ChestType)dto.chest_type.Value;
            }

            if (dto.chest_skin != null)
            {
                options.ChestSkin = dto.chest_skin;
            }

            // Each staged chest entry maps one to one onto a StagedChestRewardOptionsModel. The
            // result array is sized from staged_chest.Length.
            if (dto.staged_chest != null)
            {
                options.StagedChestOptions = dto.staged_chest.Select(s => new Chef.Domain.Models.StagedChestRewardOptionsModel(s.chest_type, s.chest_asset, s.amount, s.chest_name))
                    .ToArray(dto.staged_chest.Length);
            }

            if (dto.chef_store_benefit != null)
            {
                options.ChefStoreBenefit = new ChefStoreBenefitOptionsModel(dto.chef_store_benefit.tierId,
                    dto.chef_store_benefit.benefitPercentage, dto.chef_store_benefit.isExtraMultiplier);
            }

            if (dto.chef_tier_progress != null)
            {
                options.ChefTierProgress = new ChefTierProgressModel(
                    dto.chef_tier_progress.previous_tier_progress,
                    dto.chef_tier_progress.previous_tier_points,
                    dto.chef_tier_progress.required_tier_points);
            }

            if (dto.chef_tier_up != null)
            {
                // The pantry pass benefit is optional inside a tier-up. When present,
                // secondsDuration becomes a TimeSpan, so 3600 gives one hour.
                var pantryPassBenefit = dto.chef_tier_up.pantry_pass_benefit == null
                    ? null
                    : new PantryPassBenefitRewardOptionsModel(
                        dto.chef_tier_up.pantry_pass_benefit.id,
                        dto.chef_tier_up.pantry_pass_benefit.amount,
                        dto.chef_tier_up.pantry_pass_benefit.endTime.ToDateTime(),
                        dto.chef_tier_up.pantry_pass_benefit.nextCollectTime.ToDateTime(),
                        dto.chef_tier_up.pantry_pass_benefit.tierId,
                        TimeSpan.FromSeconds(dto.chef_tier_up.pantry_pass_benefit.secondsDuration));

                // previous_hourly_chest and previous_extra_dish_reward are read without null
                // checks, so a tier-up block is expected to contain both.
                options.ChefTierLevelUpOptions = new ChefTierLevelUpOptionsModel(
                    dto.chef_tier_up.previous_hourly_chest.ToModel(),
                    new ChefExtraDishRewardOptionsModel(
                        dto.chef_tier_up.previous_extra_dish_reward.percent,
                        dto.chef_tier_up.previous_extra_dish_reward.percentTotal,
                        dto.chef_tier_up.previous_extra_dish_reward.duration,
                        dto.chef_tier_up.previous_extra_dish_reward.endDate),
                    pantryPassBenefit);
            }

            if (dto.extra_dish_reward != null)
            {
                options.ChefExtraDishRewardOptions = new ChefExtraDishRewardOptionsModel(
                    dto.extra_dish_reward.percent,
                    dto.extra_dish_reward.percentTotal,
                    dto.extra_dish_reward.duration,
                    dto.extra_dish_reward.endDate);
            }

            if (dto.chef_tip != null)
            {
                options.ChefTip = Chef.External.Tips.Infrastructure.ChefTipConverter.ToChefExternalTipModel(dto.chef_tip);
            }

            if (dto.pantry_pass != null)
            {
                // secondsDuration becomes a TimeSpan, and endTime is converted with ToDateTime.
                options.PantryPass = new PantryPassRewardOptionsModel(dto.pantry_pass.id, dto.pantry_pass.amount,
                    dto.pantry_pass.endTime.ToDateTime(), TimeSpan.FromSeconds(dto.pantry_pass.secondsDuration));
            }

            if (dto.pantry_pass_benefit != null)
            {
                // This is the same model type as the tier-up benefit above. Here the fourth
                // argument comes from cooldownTime, whereas the tier-up version passes
                // nextCollectTime in that position.
                options.PantryPassBenefit = new PantryPassBenefitRewardOptionsModel(dto.pantry_pass_benefit.id,
                    dto.pantry_pass_benefit.amount,
                    dto.pantry_pass_benefit.endTime.ToDateTime(),
                    dto.pantry_pass_benefit.cooldownTime.ToDateTime(),
                    dto.pantry_pass_benefit.tierId, TimeSpan.FromSeconds(dto.pantry_pass_benefit.secondsDuration));
            }

            if (dto.choose_your_reward != null)
            {
                // set_rewards is converted without a null check, each entry recursing through
                // ToModel. A choose-your-reward block must therefore include it.
                options.ChooseYourReward = new ChooseYourRewardOptionsModel(dto.choose_your_reward.uuid,
                    dto.choose_your_reward.skin_path,
                    dto.choose_your_reward.set_rewards.Select(r => r.ToModel()).ToArray());
            }

            if (dto.choose_your_reward_choice != null)
            {
                options.ChooseYourRewardChoice = new ChooseYourRewardChoiceOptionsModel(
                    dto.choose_your_reward_choice.skin_path,
                    dto.choose_your_reward_choice.set_option_id,
                    dto.choose_your_reward_choice.hidden_reward_skin_id);
            }

            if (dto.pickPack != null)
            {
                options.PickPack = new PickPackOptionsModel(dto.pickPack.id, dto.pickPack.themeName,
                    dto.pickPack.itemType, dto.pickPack.points);
            }

            if (dto.pvp != null)
            {
                options.Pvp = new PvpOptionsModel(dto.pvp.id, dto.pvp.themeName,
                    dto.pvp.itemType, dto.pvp.points);
            }
            if (dto.pickCrab != null)
            {
                options.PickCrab = new PickCrabOptionsModel(dto.pickCrab.id, dto.pickCrab.themeName,
                    dto.pickCrab.itemType, dto.pickCrab.points);
            }

            if (dto.collection_pass != null)
            {
                // time_left_sec becomes a TimeSpan, so 90 gives one and a half minutes. The UTC
                // expiration time is converted with ToDateTime.
                options.CollectionPass = new CollectionPassOptionsModel(dto.collection_pass.id, dto.collection_pass.expiration_time_utc.ToDateTime(), TimeSpan.FromSeconds(dto.collection_pass.time_left_sec));
            }

            // The returned model holds every copied flat field, plus only those optional groups
            // whose DTO counterparts were non-null.
            return options;
        }
    }
}
