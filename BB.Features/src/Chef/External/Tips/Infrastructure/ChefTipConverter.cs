/*
 * Turns a server tip DTO into one of several tip model types by matching its string `type` against
 * fixed identifier sets in a fixed order: dish kinds, garden kinds, mission progression kinds,
 * then the single mission identifiers. Each match goes to a factory that copies the shared
 * restaurant id, show duration and chef tier id, plus fields specific to that kind. Dish tips also
 * convert their nested dish, promo, special banner and missing ingredient DTOs, and each of those
 * converters turns null into null. The mission factories read their counts and times from
 * `tipDto.mission`. A null DTO or an unrecognised type string gives null, so callers must expect
 * null.
 */
using System.Linq;
using BB.Features.Chef.External.Tips.Models;
using BB.Features.Chef.Infrastructure.Communication.Dto;
using BB.Features.StyleUi;
using BB.Utils;
using BB.MonosyneExt;

namespace BB.Features.Chef.External.Tips.Infrastructure
{
    public static class ChefTipConverter
    {
        public static ChefExternalTipModel ToChefExternalTipModel(ChefExternalTipDto tipDto)
        {
            // A null DTO gives null instead of throwing, which is the same result as an unknown
            // type.
            if (tipDto == null)
            {
                return null;
            }
            
            // The checks run in order and the first match wins, so each type string leads to
            // exactly one model kind. A string outside all the sets falls through to the
            // single-string mission checks below.
            if (TryConvertToDishTipType(tipDto.type, out ChefDishTipType tipType))
            {
                return CreateDishTip(tipDto, tipType);
            }
            if (TryConvertToGardenTipType(tipDto.type, out ChefGardenTipType gardenTipType))
            {
                return CreateGardenTip(tipDto, gardenTipType);
            }
            if (TryConvertToMissionProgressionTipType(tipDto.type, out ChefTipMissionProgressionType missionTipType))
            {
                return CreateMissionProgressionTip(tipDto, missionTipType);
            }
            if (IsMissionReadyToCollectTipType(tipDto.type))
            {
                // A ready-to-collect tip is split by the mission's previousTipType. For example,
                // "mission_one_more_to_go" gives a progression variant that carries OneMoreToGo
                // and previousBingoCount. Any other value, including null, gives the plain variant
                // with only totalBingoCount.
                if (TryConvertToMissionProgressionTipType(tipDto.mission.previousTipType, out ChefTipMissionProgressionType previousTipType))
                {
                    return CreateMissionProgressionReadyToCollectTip(tipDto, previousTipType);
                }
                else
                {
                    return CreateMissionReadyToCollectTip(tipDto);
                }
            }
            if (IsMissionCoolOffTipType(tipDto.type))
            {
                return CreateMissionCoolOffTip(tipDto);
            }
            if (IsMissionStartedTipType(tipDto.type))
            {
                return CreateMissionStartedTip(tipDto);
            }
            if (IsMissionNewBasketChaseTipType(tipDto.type))
            {
                return CreateMissionNewBasketChaseTip(tipDto);
            }

            // Any type string that matches nothing, including a null type, ends here and gives
            // null.
            return null;
        }
        
        /// <summary>
        /// Null sub-DTOs for promo, special and missing ingredients become null members of the dish
        /// model; no defaults are put in their place.
        /// </summary>
        static ChefTipDishModel ToChefTipDishModel(ChefTipDishDto tipDishDto)
        {
            if (tipDishDto == null)
            {
                return null;
            }

            return new ChefTipDishModel(tipDishDto.id, tipDishDto.name, tipDishDto.reward, tipDishDto.wasCooked, tipDishDto.isFeatured, tipDishDto.state, 
                ToChefTipDishPromoModel(tipDishDto.promo), ToChefTipSpecialDishModel(tipDishDto.special), ToChefTipMissingIngredientModel(tipDishDto.missingIngredients));
        }

        /// <summary>
        /// If tipDto.dish is null, the model's Dish is null. ChefTipModelValidator reports that
        /// case as invalid.
        /// </summary>
        static ChefDishExternalTipModel CreateDishTip(ChefExternalTipDto tipDto, ChefDishTipType tipType)
        {
            return new ChefDishExternalTipModel(tipType, tipDto.restaurantId, tipDto.showDurationMs, ToChefTipDishModel(tipDto.dish), tipDto.chefTierId);
        }

        static ChefGardenExternalTipModel CreateGardenTip(ChefExternalTipDto tipDto, ChefGardenTipType tipType)
        {
            return new ChefGardenExternalTipModel(tipType, tipDto.restaurantId, tipDto.showDurationMs, tipDto.chefTierId);
        }
        
        static ChefTipDishPromoModel ToChefTipDishPromoModel(ChefTipDishPromoDto tipDishPromoDto)
        {
            if (tipDishPromoDto == null)
            {
                return null;
            }

            return new ChefTipDishPromoModel(
                tipDishPromoDto.percent,
                tipDishPromoDto.originalReward,
                tipDishPromoDto.endTime,
                tipDishPromoDto.ruleId);
        }

        static ChefTipSpecialDishModel ToChefTipSpecialDishModel(ChefTipSpecialDishDto tipSpecialDishDto)
        {
            if (tipSpecialDishDto == null)
            {
                return null;
            }

            return new ChefTipSpecialDishModel(tipSpecialDishDto.endTime, tipSpecialDishDto.dishBanner.ToModel());
        }

        /// <summary>
        /// Select converts items one to one, so the result has the same length as the input. A null
        /// entry becomes a null element and is not removed.
        /// </summary>
        static ChefTipMissingIngredientModel[] ToChefTipMissingIngredientModel(ChefTipMissingIngredientDto[] tipIngredients)
        {
            if (tipIngredients == null)
            {
                return null;
            }
            return tipIngredients.Select(ToChefTipMissingIngredientModel).ToArray(tipIngredients.Length);
        }
        
        static ChefTipMissingIngredientModel ToChefTipMissingIngredientModel(ChefTipMissingIngredientDto ingredientDto)
        {
            if (ingredientDto == null)
            {
                return null;
            }
            
            // The numeric rarity is cast straight to RewardRarity. A C# enum cast does not reject
            // values that are outside the enum's named members.
            return new ChefTipMissingIngredientModel(ingredientDto.id, ingredientDto.restaurantId, ingredientDto.missingAmount, ingredientDto.amountToCook, (BB.Features.Models.Rewards.RewardRarity) ingredientDto.rarity,
                ingredientDto.isTradable, ingredientDto.isFeatured, ingredientDto.isSpecial, ingredientDto.signatureState);
        }

        static ChefMissionProgressionExternalTipModel CreateMissionProgressionTip(ChefExternalTipDto tipDto, ChefTipMissionProgressionType tipType)
        {
            ChefTipMissionDto mission = tipDto.mission;
            // A progression tip carries the total, current and previous bingo counts. The
            // ready-to-collect progression variant below leaves out the current count.
            return new ChefMissionProgressionExternalTipModel(tipDto.restaurantId, tipDto.showDurationMs, tipDto.chefTierId, tipType, mission.totalBingoCount, mission.currentBingoCount, mission.previousBingoCount);
        }
        
        static ChefMissionProgressionReadyToCollectExternalTipModel CreateMissionProgressionReadyToCollectTip(ChefExternalTipDto tipDto, ChefTipMissionProgressionType tipType)
        {
            ChefTipMissionDto mission = tipDto.mission;
            return new ChefMissionProgressionReadyToCollectExternalTipModel(tipDto.restaurantId, tipDto.showDurationMs, tipDto.chefTierId, tipType, mission.totalBingoCount, mission.previousBingoCount);
        } 
        
        static ChefMissionReadyToCollectExternalTipModel CreateMissionReadyToCollectTip(ChefExternalTipDto tipDto)
        {
            return new ChefMissionReadyToCollectExternalTipModel(tipDto.restaurantId, tipDto.showDurationMs, tipDto.chefTierId, tipDto.mission.totalBingoCount);
        }

        static ChefMissionCoolOffExternalTipModel CreateMissionCoolOffTip(ChefExternalTipDto tipDto)
        {
            // nextMissionStartTime is converted with ServerTime.Now as the reference, so the
            // stored DateTime depends on the moment of conversion.
            return new ChefMissionCoolOffExternalTipModel(tipDto.restaurantId, tipDto.showDurationMs, tipDto.chefTierId, tipDto.mission.nextMissionStartTime.ToServerAdjustedDateTime(ServerTime.Now));
        } 
        
        static ChefMissionStartedExternalTipModel CreateMissionStartedTip(ChefExternalTipDto tipDto)
        {
            // A started tip carries only the shared fields and no mission data.
            return new ChefMissionStartedExternalTipModel(tipDto.restaurantId, tipDto.showDurationMs, tipDto.chefTierId);
        }
        
        static ChefMissionNewBasketChaseExternalTipModel CreateMissionNewBasketChaseTip(ChefExternalTipDto tipDto)
        {
            ChefTipMissionDto mission = tipDto.mission;
            return new ChefMissionNewBasketChaseExternalTipModel(tipDto.restaurantId, tipDto.showDurationMs, tipDto.chefTierId, mission.missionNumber, mission.totalBingoCount, mission.currentBingoCount);
        }
        
        /// <summary>
        /// Matching is exact and case-sensitive. On a match the enum value is set and the method
        /// returns true.
        /// </summary>
        static bool TryConvertToDishTipType(string type, out ChefDishTipType tipType)
        {
            switch (type)
            {
                case "new_ready_to_be_cooked_first_time":
                    tipType = ChefDishTipType.NewReadyToBeCookedFirstTime;
                    return true;
                case "new_ready_to_be_cooked":
                    tipType = ChefDishTipType.NewReadyToBeCooked;
                    return true;
                case "dish_progressed_not_ready":
                    tipType = ChefDishTipType.DishProgressedNotReady;
                    return true;
                case "new_ready_to_be_cooked_idle":
                    tipType = ChefDishTipType.NewReadyToBeCookedIdle;
                    return true;
            }

            // The out parameter must be assigned before returning, so a failed match sets the
            // default value, which callers ignore because the method returns false.
            tipType = default;
            return false;
        }

        static bool TryConvertToGardenTipType(string type, out ChefGardenTipType tipType)
        {
            switch (type)
            {
                case "garden_ready_to_water":
                    tipType = ChefGardenTipType.ReadyToWaterGarden;
                    return true;
                case "garden_ready_to_collect_ingredients":
                    tipType = ChefGardenTipType.ReadyToCollectIngredient;
                    return true;
            }

            tipType = default;
            return false;
        }

        /// <summary>
        /// This is also used on mission.previousTipType to choose the ready-to-collect variant, so
        /// it matches both the main type and the previous type.
        /// </summary>
        static bool TryConvertToMissionProgressionTipType(string type, out ChefTipMissionProgressionType tipType)
        {
            switch (type)
            {
                case "mission_basket_chase":
                    tipType = ChefTipMissionProgressionType.BasketChase;
                    return true;
                case "mission_wonderful_job":
                    tipType = ChefTipMissionProgressionType.WonderfulJob;
                    return true;
                case "mission_one_more_to_go":
                    tipType = ChefTipMissionProgressionType.OneMoreToGo;
                    return true;
            }

            tipType = default;
            return false;
        }
        
        static bool IsMissionReadyToCollectTipType(string type)
        {
            return type == "mission_ready_to_collect";
        }
        
        static bool IsMissionCoolOffTipType(string type)
        {
            return type == "mission_cool_off";
        }
        
        static bool IsMissionStartedTipType(string type)
        {
            // The started kind is recognised by the string "mission_waiting_time_down".
            return type == "mission_waiting_time_down";
        }
        
        static bool IsMissionNewBasketChaseTipType(string type)
        {
            return type == "mission_new_basket_chase";
        }
    }
}
