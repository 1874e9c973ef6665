/*
 * Maps restaurant numbers and asset kinds to the string paths of dynamically loaded assets for the
 * chef feature. Each public getter picks a folder template and a file name, sometimes by switching
 * on an enum, and passes them to CombinePath. CombinePath formats the template through
 * CombineBundleId and appends the file name. Templates put the restaurant number in {0}, and
 * per-item assets such as ingredients, dishes, seeds and special dish logos put an item number in
 * {1}. The class keeps no fields, so calls can come in any order, and equal inputs give equal
 * paths except where the chest getters' culture-dependent lowercasing differs between devices. The
 * bundle-id getters return the folder prefix that the matching object paths start with.
 */
namespace BB.Features.Chef.Infrastructure
{
    using System;
    using BB.Features.AchievementBadges.Badges;
    using BB.Features.Chef.Common;
    using BB.Features.Chef.External.CollectIngredients;
    using BB.Features.Chef.External.Tips;
    using BB.Features.Chef.External.Tips.Models;
    using BB.Features.Chef.Popup.Common;
    using BB.Features.Chef.Popup.Leaderboard;
    using BB.Features.Chef.Popup.Main.CollectRewards;
    using BB.Features.Chef.Popup.Main.Headers;
    using BB.Features.Chef.Popup.Main.SpecialDish.Logo;
    using BB.Features.Models.Rewards;

    using Domain.Models;

    /// <summary>
    /// Has no fields, so one instance can serve every restaurant, and each path is computed fresh
    /// from the arguments on every call.
    /// </summary>
    public class ChefResourcesPathResolver : IChefResourcesPathResolver
    {
        /// <summary>
        /// All menu views come from the restaurant's "meta/menu" bundle.
        /// </summary>
        public string GetMenuViewPath(int chefId)
        {
            // For chefId 3 this gives
            // "dynamic/features/chef/restaurants/3/meta/menu/panel.object".
            return GetMenuScenePath("panel.object", chefId);
        }

        public string GetMenuCategoryLockedTooltipPath(int chefId)
        {
            // Shares the menu folder with the panel, so this path differs from GetMenuViewPath's
            // only in the file name.
            return GetMenuScenePath("category_locked_tooltip.object", chefId);
        }

        public string GetMenuDishViewPath(int chefId)
        {
            // Regular dish buttons use the "dish_btn" stem. The featured and secret variants below
            // use other file names in the same folder, and the kitchen menu has its own "_kitchen"
            // set.
            return GetMenuScenePath("dish_btn.object", chefId);
        }

        public string GetMenuFeaturedDishViewPath(int chefId)
        {
            // Featured dishes use the "dish2_btn" stem, and the kitchen counterpart appends
            // "_kitchen" to that same stem.
            return GetMenuScenePath("dish2_btn.object", chefId);
        }

        public string GetMenuSecretDishViewPath(int chefId)
        {
            // This file name ends in "_new" while its kitchen counterpart is
            // "dish_secret_btn_kitchen.object", so neither name can be derived from the other by
            // swapping a suffix.
            return GetMenuScenePath("dish_secret_btn_new.object", chefId);
        }

        public string GetKitchenMenuViewPath(int chefId)
        {
            // Kitchen menu views resolve into the same "meta/menu" folder as the regular menu
            // views. Only the "_kitchen" file names keep the two sets apart.
            return GetMenuScenePath("panel_kitchen.object", chefId);
        }

        public string GetKitchenMenuDishViewPath(int chefId)
        {
            // For chefId 2 this gives ".../2/meta/menu/dish_btn_kitchen.object".
            return GetMenuScenePath("dish_btn_kitchen.object", chefId);
        }

        public string GetKitchenMenuFeaturedDishViewPath(int chefId)
        {
            // Kitchen counterpart of GetMenuFeaturedDishViewPath, in the same menu folder.
            return GetMenuScenePath("dish2_btn_kitchen.object", chefId);
        }

        public string GetKitchenMenuSecretDishViewPath(int chefId)
        {
            // Paired with GetMenuSecretDishViewPath. Both secret buttons come from one menu
            // folder.
            return GetMenuScenePath("dish_secret_btn_kitchen.object", chefId);
        }

        /// <summary>
        /// Menu views for this variant come from a separate "meta/menu_panel" bundle, not
        /// "meta/menu".
        /// </summary>
        public string GetFoodieMenuViewPath(int chefId)
        {
            // Builds the path inline instead of through GetMenuScenePath, because that helper
            // fixes the folder to "meta/menu". For chefId 12 this gives
            // ".../12/meta/menu_panel/panel.object".
            return CombinePath(
                format: "dynamic/features/chef/restaurants/{0}/meta/menu_panel",
                chefId: chefId,
                objectName: "panel.object");
        }

        public string GetFoodieMenuDishViewPath(int chefId)
        {
            // Dish cards for this menu come from "regular_card.object". This class resolves no
            // featured or secret card in the menu_panel folder.
            return CombinePath(
                format: "dynamic/features/chef/restaurants/{0}/meta/menu_panel",
                chefId: chefId,
                objectName: "regular_card.object");
        }

        public string GetFoodieMenuCategoryRewardsAreaPath(int chefId)
        {
            // Same menu_panel folder as the two getters above. Only the file name differs.
            return CombinePath(
                format: "dynamic/features/chef/restaurants/{0}/meta/menu_panel",
                chefId: chefId,
                objectName: "reward_area.object");
        }

        public string GetContainerPath(
            int chefId)
        {
            // For chefId 5 this gives ".../5/meta/container/scene.object".
            return CombinePath(
                format: "dynamic/features/chef/restaurants/{0}/meta/container",
                chefId: chefId,
                objectName: "scene.object");
        }

        /// <summary>
        /// Every page except Main and Kitchen has its own bundle folder. Main and Kitchen resolve
        /// through GetMainPageContentPath, so they depend on the restaurant number.
        /// </summary>
        public string GetPageContentPath(
            int chefId,
            ChefPage page)
        {
            // Every case returns directly, so apart from the stacked Main and Kitchen labels no
            // case falls through to another.
            switch (page)
            {
                // Main and Kitchen are stacked empty labels, so both reach the same return.
                case ChefPage.Main:
                case ChefPage.Kitchen:
                    // Delegates so that the chefId threshold choosing between the main and kitchen
                    // folders lives in one helper.
                    return GetMainPageContentPath(chefId);
                case ChefPage.Pantry:
                    // The pantry shelf, pass tooltip and pass views further down read from this
                    // same inventory folder.
                    return CombinePath(
                        format: "dynamic/features/chef/restaurants/{0}/meta/inventory",
                        chefId: chefId,
                        objectName: "scene.object");
                case ChefPage.GoldenPantry:
                    // The golden pantry uses its own inventory_golden_pantry folder, which it
                    // shares with the golden pantry shelf, basket, menu button and config getters.
                    return CombinePath(
                        format: "dynamic/features/chef/restaurants/{0}/meta/inventory_golden_pantry",
                        chefId: chefId,
                        objectName: "scene@.object");
                case ChefPage.Rules:
                    // For chefId 1 this gives ".../1/meta/rules/scene.object".
                    return CombinePath(
                        format: "dynamic/features/chef/restaurants/{0}/meta/rules",
                        chefId: chefId,
                        objectName: "scene.object");
                case ChefPage.Leaderboard:
                    // The leaderboard scene shares its folder with the table row, tabs, banner,
                    // threshold, login and config getters.
                    return CombinePath(
                        format: "dynamic/features/chef/restaurants/{0}/meta/leaderboard",
                        chefId: chefId,
                        objectName: "scene.object");
                case ChefPage.TiersMap:
                    // The tiers map shares meta/tiers with the tier popup items, the tiers config
                    // and the mid-tier gift assets.
                    return CombinePath(
                        format: "dynamic/features/chef/restaurants/{0}/meta/tiers",
                        chefId: chefId,
                        objectName: "scene.object");
                case ChefPage.Garden:
                    // The garden page shares meta/garden with the spot views, seed buttons, locked
                    // item tooltip and garden config.
                    return CombinePath(
                        format: "dynamic/features/chef/restaurants/{0}/meta/garden",
                        chefId: chefId,
                        objectName: "scene.object");
                // The rejected page is passed as the exception's actual value, so it appears in
                // the exception message.
                default:
                    // A ChefPage value without a case here throws, so adding a page means adding
                    // its path.
                    throw new ArgumentOutOfRangeException(nameof(page), page, null);
            }
        }

        /// <summary>
        /// Maps each ingredient template kind to its folder and file. Several kinds share a folder
        /// and differ only by file name, for example the collect popup's "scene" and
        /// "scene_shuffle".
        /// </summary>
        public string GetIngredientTemplatePath(
            int chefId,
            ChefIngredientTemplateType templateType)
        {
            // Template kinds map many-to-one onto folders. ingredient_summary, rewards,
            // ingredient_collect_popup and ingredient_inventory_golden_pantry each serve two or
            // three kinds.
            switch (templateType)
            {
                // For chefId 4 this gives ".../4/templates/ingredient_kitchen/scene.object".
                case ChefIngredientTemplateType.Kitchen:
                    return CombinePath(
                        format: "dynamic/features/chef/restaurants/{0}/templates/ingredient_kitchen",
                        chefId: chefId,
                        objectName: "scene.object");
                // SummaryFromChest and SummaryScrollable share ingredient_summary, and only the
                // file name separates them.
                case ChefIngredientTemplateType.SummaryFromChest:
                    return CombinePath(
                        format: "dynamic/features/chef/restaurants/{0}/templates/ingredient_summary",
                        chefId: chefId,
                        objectName: "ingredient_from_chest.object");
                // Scrollable variant, in the same folder as SummaryFromChest.
                case ChefIngredientTemplateType.SummaryScrollable:
                    return CombinePath(
                        format: "dynamic/features/chef/restaurants/{0}/templates/ingredient_summary",
                        chefId: chefId,
                        objectName: "ingredient_scrollable.object");
                // The Fs kind has a folder of its own, ingredient_fs.
                case ChefIngredientTemplateType.Fs:
                    return CombinePath(
                        format: "dynamic/features/chef/restaurants/{0}/templates/ingredient_fs",
                        chefId: chefId,
                        objectName: "scene.object");
                // Quest and Bff ingredient templates come from the rewards folder, which also
                // holds the chef chest templates further down.
                case ChefIngredientTemplateType.Quest:
                    return CombinePath(
                        format: "dynamic/features/chef/restaurants/{0}/templates/rewards",
                        chefId: chefId,
                        objectName: "quest_ingredient.object");
                // The file name is appended to the bundle id unchanged, so the asset in the
                // rewards folder must carry exactly this name.
                case ChefIngredientTemplateType.Bff:
                    return CombinePath(
                        format: "dynamic/features/chef/restaurants/{0}/templates/rewards",
                        chefId: chefId,
                        objectName: "bff_ingredient#.object");
                // Plain collect popup template. GetCollectPopupIngredientTemplateBundleId returns
                // the prefix of this path.
                case ChefIngredientTemplateType.CollectIngredientsPopup:
                    return CombinePath(
                        format: "dynamic/features/chef/restaurants/{0}/templates/ingredient_collect_popup",
                        chefId: chefId,
                        objectName: "scene.object");
                // Shuffle variant in the same folder as the plain popup template, so both sit
                // under one bundle id.
                case ChefIngredientTemplateType.CollectIngredientsPopupWithShuffle:
                    return CombinePath(
                        format: "dynamic/features/chef/restaurants/{0}/templates/ingredient_collect_popup",
                        chefId: chefId,
                        objectName: "scene_shuffle.object");
                // The summary-with-shuffle template lives in a separate "_summary" folder, whose
                // prefix GetCollectPopupSummaryIngredientTemplateBundleId returns.
                case ChefIngredientTemplateType.CollectIngredientsPopupSummaryWithShuffle:
                    return CombinePath(
                        format: "dynamic/features/chef/restaurants/{0}/templates/ingredient_collect_popup_summary",
                        chefId: chefId,
                        objectName: "scene_shuffle.object");
                // Reuses the file name "ingredient_from_chest.object" that SummaryFromChest uses,
                // but in the ingredient_inventory folder, so the two kinds resolve to different
                // paths.
                case ChefIngredientTemplateType.Pantry:
                    return CombinePath(
                        format: "dynamic/features/chef/restaurants/{0}/templates/ingredient_inventory",
                        chefId: chefId,
                        objectName: "ingredient_from_chest.object");
                // GoldenPantry, GoldenPantryTooltip and GlassTable all resolve into
                // ingredient_inventory_golden_pantry, each with a different file name.
                case ChefIngredientTemplateType.GoldenPantry:
                    return CombinePath(
                        format: "dynamic/features/chef/restaurants/{0}/templates/ingredient_inventory_golden_pantry",
                        chefId: chefId,
                        objectName: "ingredient_golden_pass.object");
                // Tooltip variant of the golden pass template, in the same folder.
                case ChefIngredientTemplateType.GoldenPantryTooltip:
                    return CombinePath(
                        format: "dynamic/features/chef/restaurants/{0}/templates/ingredient_inventory_golden_pantry",
                        chefId: chefId,
                        objectName: "ingredient_golden_pass_tooltip.object");
                // GlassTable takes the static golden pass asset from the golden pantry template
                // folder rather than from a folder of its own.
                case ChefIngredientTemplateType.GlassTable:
                    return CombinePath(
                        format: "dynamic/features/chef/restaurants/{0}/templates/ingredient_inventory_golden_pantry",
                        chefId: chefId,
                        objectName: "ingredient_golden_pass_static.object");
                // For chefId 7 this gives ".../7/templates/ingredient_order_ticket/scene.object".
                case ChefIngredientTemplateType.OrderTicket:
                    return CombinePath(
                        format: "dynamic/features/chef/restaurants/{0}/templates/ingredient_order_ticket",
                        chefId: chefId,
                        objectName: "scene.object");
                // Ingredient room tips use ingredient_tips. Dish room tips use the parallel
                // dish_tips folder in GetDishTemplatePath.
                case ChefIngredientTemplateType.RoomTip:
                    return CombinePath(
                        format: "dynamic/features/chef/restaurants/{0}/templates/ingredient_tips",
                        chefId: chefId,
                        objectName: "scene.object");
                // Menu dish ingredient template, in its own ingredient_menu folder.
                case ChefIngredientTemplateType.MenuDish:
                    return CombinePath(
                        format: "dynamic/features/chef/restaurants/{0}/templates/ingredient_menu",
                        chefId: chefId,
                        objectName: "scene.object");
                // KitchenCookAnimation maps to the fly_ingredient_template folder, whose name does
                // not follow the kind's name.
                case ChefIngredientTemplateType.KitchenCookAnimation:
                    return CombinePath(
                        format: "dynamic/features/chef/restaurants/{0}/templates/fly_ingredient_template",
                        chefId: chefId,
                        objectName: "scene.object");
                // The missing-ingredient indication for menu dishes has its own template folder.
                case ChefIngredientTemplateType.MenuDishMissingIngredientIndication:
                    return CombinePath(
                        format: "dynamic/features/chef/restaurants/{0}/templates/missing_ingredient_menu_dish_indication",
                        chefId: chefId,
                        objectName: "scene.object");
                // This template folder is separate from meta/popups/confirmation_pantry_pass,
                // which holds the pantry pass confirmation popups.
                case ChefIngredientTemplateType.PantryPassConfirmation:
                    return CombinePath(
                        format: "dynamic/features/chef/restaurants/{0}/templates/ingredient_golden_pantry_confirmation",
                        chefId: chefId,
                        objectName: "scene.object");
                // Golden pantry fly template, separate from the kitchen cook fly template.
                case ChefIngredientTemplateType.FlyGoldenPantry:
                    return CombinePath(
                        format: "dynamic/features/chef/restaurants/{0}/templates/fly_ingredient_golden_pantry",
                        chefId: chefId,
                        objectName: "scene.object");
                // Trade offer ingredient template. The trade offer popup itself resolves under
                // meta/popups/trade_offer_popup.
                case ChefIngredientTemplateType.TradeOffer:
                    return CombinePath(
                        format: "dynamic/features/chef/restaurants/{0}/templates/ingredient_trade_offer_popup",
                        chefId: chefId,
                        objectName: "scene.object");
                default:
                    // Unmapped template types throw rather than falling back to a default path.
                    throw new ArgumentOutOfRangeException(nameof(templateType), templateType, null);
            }
        }

        public string GetDishTemplatePath(
            int chefId,
            ChefDishTemplateType templateType)
        {
            // Only two dish template kinds are mapped, and every other value reaches the default
            // branch and throws.
            switch (templateType)
            {
                // For chefId 6 this gives
                // ".../6/templates/dish_template_ingredient_popup/scene.object".
                case ChefDishTemplateType.IngredientPopup:
                    return CombinePath(
                        format: "dynamic/features/chef/restaurants/{0}/templates/dish_template_ingredient_popup",
                        chefId: chefId,
                        objectName: "scene.object");
                // Dish counterpart of the ingredient RoomTip template, in dish_tips.
                case ChefDishTemplateType.RoomTip:
                    return CombinePath(
                        format: "dynamic/features/chef/restaurants/{0}/templates/dish_tips",
                        chefId: chefId,
                        objectName: "scene.object");
                default:
                    throw new ArgumentOutOfRangeException(nameof(templateType), templateType, null);
            }
        }

        /// <summary>
        /// The size picks the large, medium or small folder, and ingredientId becomes its own
        /// subfolder. Example: chefId 2, ingredientId 15, Small gives
        /// ".../2/ingredients/small/15/scene.object".
        /// </summary>
        public string GetIngredientImagePath(
            int chefId,
            int ingredientId,
            ChefResourceSize chefResourceSize)
        {
            // The size cases differ only in the size folder, and the item number fills {1} through
            // packageId.
            switch (chefResourceSize)
            {
                // For chefId 2, ingredientId 15 and Large this gives
                // ".../2/ingredients/large/15/scene.object".
                case ChefResourceSize.Large:
                    return CombinePath(
                        format: "dynamic/features/chef/restaurants/{0}/ingredients/large/{1}",
                        chefId: chefId,
                        objectName: "scene.object",
                        packageId: ingredientId);
                // Medium follows the same pattern with the medium folder.
                case ChefResourceSize.Medium:
                    return CombinePath(
                        format: "dynamic/features/chef/restaurants/{0}/ingredients/medium/{1}",
                        chefId: chefId,
                        objectName: "scene.object",
                        packageId: ingredientId);
                case ChefResourceSize.Small:
                    return CombinePath(
                        format: "dynamic/features/chef/restaurants/{0}/ingredients/small/{1}",
                        chefId: chefId,
                        objectName: "scene.object",
                        packageId: ingredientId);
                // This throw passes only the parameter name, so the rejected size does not appear
                // in the message.
                default:
                    throw new ArgumentOutOfRangeException(nameof(chefResourceSize));
            }
        }

        public string GetSeedImagePath(
            int chefId,
            int seedId,
            ChefResourceSize chefResourceSize)
        {
            // Calls the private four-argument overload. The two overloads differ in arity, so this
            // call is not ambiguous. The helper shares one size switch with the spot variant.
            return GetSeedImagePath(chefId, seedId, chefResourceSize, "scene.object");
        }

        public string GetSeedOnSpotImagePath(
            int chefId,
            int seedId,
            ChefResourceSize chefResourceSize)
        {
            // Same folder as GetSeedImagePath with "spot.object". For chefId 2, seedId 8 and Small
            // this gives ".../2/seeds/small/8/spot.object".
            return GetSeedImagePath(chefId, seedId, chefResourceSize, "spot.object");
        }

        /// <summary>
        /// Uses the same folder layout as the ingredient images, under "dishes".
        /// </summary>
        public string GetDishImagePath(
            int chefId,
            int dishId,
            ChefResourceSize chefResourceSize)
        {
            // A size added to the enum has to be added here, in GetDishSignaturePath and in the
            // ingredient and seed switches, or it throws.
            switch (chefResourceSize)
            {
                case ChefResourceSize.Large:
                    // For chefId 1, dishId 30 and Large this gives
                    // ".../1/dishes/large/30/scene.object".
                    return CombinePath(
                        format: "dynamic/features/chef/restaurants/{0}/dishes/large/{1}",
                        chefId: chefId,
                        objectName: "scene.object",
                        packageId: dishId);
                // Medium dish folder, with dishId in {1}.
                case ChefResourceSize.Medium:
                    return CombinePath(
                        format: "dynamic/features/chef/restaurants/{0}/dishes/medium/{1}",
                        chefId: chefId,
                        objectName: "scene.object",
                        packageId: dishId);
                // Small dish folder, with dishId in {1}.
                case ChefResourceSize.Small:
                    return CombinePath(
                        format: "dynamic/features/chef/restaurants/{0}/dishes/small/{1}",
                        chefId: chefId,
                        objectName: "scene.object",
                        packageId: dishId);
                default:
                    // Like the other size switches, this passes only the parameter name and not
                    // the rejected value.
                    throw new ArgumentOutOfRangeException(nameof(chefResourceSize));
            }
        }

        /// <summary>
        /// Resolves to the same per-dish folder as GetDishImagePath, with "signature.object" in
        /// place of "scene.object". The two assets must therefore ship in the same bundle.
        /// </summary>
        public string GetDishSignaturePath(
            int chefId,
            int dishId,
            ChefResourceSize chefResourceSize)
        {
            // Keep this switch in step with GetDishImagePath so that every size that has a dish
            // image also has a signature path.
            switch (chefResourceSize)
            {
                case ChefResourceSize.Large:
                    // For chefId 1, dishId 30 and Large this gives
                    // ".../1/dishes/large/30/signature.object".
                    return CombinePath(
                        format: "dynamic/features/chef/restaurants/{0}/dishes/large/{1}",
                        chefId: chefId,
                        objectName: "signature.object",
                        packageId: dishId);
                // Medium signature, in the same folder as the medium dish image.
                case ChefResourceSize.Medium:
                    return CombinePath(
                        format: "dynamic/features/chef/restaurants/{0}/dishes/medium/{1}",
                        chefId: chefId,
                        objectName: "signature.object",
                        packageId: dishId);
                // Small signature, in the same folder as the small dish image.
                case ChefResourceSize.Small:
                    return CombinePath(
                        format: "dynamic/features/chef/restaurants/{0}/dishes/small/{1}",
                        chefId: chefId,
                        objectName: "signature.object",
                        packageId: dishId);
                default:
                    throw new ArgumentOutOfRangeException(nameof(chefResourceSize));
            }
        }

        /// <summary>
        /// Only four owners have a credit fly asset. Any other owner throws.
        /// </summary>
        public string GetFlyCreditViewPath(
            int chefId,
            ChefFlyRewardsAnimationOwner owner)
        {
            // Every mapped owner resolves to "credit_animation_fly.object" inside that owner's
            // folder, so only the folder changes.
            switch (owner)
            {
                // DishArea takes the asset from meta/kitchen, which also supplies the default
                // particles and the progress fly.
                case ChefFlyRewardsAnimationOwner.DishArea:
                    return CombinePath(
                        format: "dynamic/features/chef/restaurants/{0}/meta/kitchen",
                        chefId: chefId,
                        objectName: "credit_animation_fly.object");
                // The completion popup folder also holds the tier point fly used below, so this
                // owner has both fly assets.
                case ChefFlyRewardsAnimationOwner.RestaurantCompletedPopup:
                    return CombinePath(
                        format: "dynamic/features/chef/restaurants/{0}/meta/popups/restaurant_completion_popup",
                        chefId: chefId,
                        objectName: "credit_animation_fly.object");
                // Tiers map owner, in meta/tiers alongside the mid-tier gift particles and icons.
                case ChefFlyRewardsAnimationOwner.TiersMapPopup:
                    return CombinePath(
                        format: "dynamic/features/chef/restaurants/{0}/meta/tiers",
                        chefId: chefId,
                        objectName: "credit_animation_fly.object");
                // The trade offer popup folder also holds the trade offer's own particles asset.
                case ChefFlyRewardsAnimationOwner.TradeOfferPopup:
                    return CombinePath(
                        format: "dynamic/features/chef/restaurants/{0}/meta/popups/trade_offer_popup",
                        chefId: chefId,
                        objectName: "credit_animation_fly.object");
                default:
                    throw new ArgumentOutOfRangeException(nameof(owner), owner, null);
            }
        }

        /// <summary>
        /// Only the restaurant completed popup and the category complete overlay have a tier point
        /// fly asset. Any other owner throws.
        /// </summary>
        public string GetFlyTierPointViewPath(
            int chefId,
            ChefFlyRewardsAnimationOwner owner)
        {
            // Owners that have a credit fly, such as DishArea or TradeOfferPopup, reach the
            // default here and throw.
            switch (owner)
            {
                // Same completion popup folder as the credit fly for this owner, with
                // "points_animation_fly.object".
                case ChefFlyRewardsAnimationOwner.RestaurantCompletedPopup:
                    return CombinePath(
                        format: "dynamic/features/chef/restaurants/{0}/meta/popups/restaurant_completion_popup",
                        chefId: chefId,
                        objectName: "points_animation_fly.object");
                // Takes the points fly from meta/category_complete, the folder that also holds the
                // category complete overlay scene and the seed bag.
                case ChefFlyRewardsAnimationOwner.CategoryCompletedOverlay:
                    return CombinePath(
                        format: "dynamic/features/chef/restaurants/{0}/meta/category_complete",
                        chefId: chefId,
                        objectName: "points_animation_fly.object");
                default:
                    throw new ArgumentOutOfRangeException(nameof(owner), owner, null);
            }
        }

        /// <summary>
        /// Only the trade offer popup has its own particles asset. Every other owner, including
        /// owners not handled elsewhere, falls back to the kitchen bundle without throwing.
        /// </summary>
        public string GetCreditAnimationParticlesViewPath(
            int chefId,
            ChefFlyRewardsAnimationOwner owner)
        {
            // An equality check rather than a switch, so every owner value other than
            // TradeOfferPopup, including cast integers, takes the kitchen path below.
            if (owner == ChefFlyRewardsAnimationOwner.TradeOfferPopup)
            {
                return CombinePath(
                    format: "dynamic/features/chef/restaurants/{0}/meta/popups/trade_offer_popup",
                    chefId: chefId,
                    objectName: "credit_animation_particles.object");
            }

            // For DishArea and chefId 3 this gives
            // ".../3/meta/kitchen/credit_animation_particles.object".
            return CombinePath(
                format: "dynamic/features/chef/restaurants/{0}/meta/kitchen",
                chefId: chefId,
                objectName: "credit_animation_particles.object");
        }

        public string GetMidTierGiftCreditAnimationParticlesViewPath(
            int chefId)
        {
            // The mid-tier gift particles come from meta/tiers, not from the kitchen folder that
            // the owner-based particles getter falls back to.
            return CombinePath(
                format: "dynamic/features/chef/restaurants/{0}/meta/tiers",
                chefId: chefId,
                objectName: "credit_animation_particles.object");
        }

        public string GetMidTierGiftPantryPassFlyAnimationIconViewPath(
            int chefId)
        {
            // Pantry pass fly icon for the mid-tier gift, in meta/tiers.
            return CombinePath(
                format: "dynamic/features/chef/restaurants/{0}/meta/tiers",
                chefId: chefId,
                objectName: "icon_pp_fly.object");
        }

        public string GetMidTierGiftPantryBadgeIconViewPath(
            int chefId)
        {
            // Golden pantry badge icon for the mid-tier gift, also in meta/tiers.
            return CombinePath(
                format: "dynamic/features/chef/restaurants/{0}/meta/tiers",
                chefId: chefId,
                objectName: "icon_golden_pantry.object");
        }

        public string GetProgressFlyPath(
            int chefId)
        {
            // Same kitchen folder as the DishArea credit fly and the default credit particles.
            return CombinePath(
                format: "dynamic/features/chef/restaurants/{0}/meta/kitchen",
                chefId: chefId,
                objectName: "particles_fly.object");
        }

        public string GetChefChestQuestPath(
            int chefId)
        {
            // Chef chest templates sit in the rewards folder alongside the Quest and Bff
            // ingredient templates.
            return CombinePath(
                format: "dynamic/features/chef/restaurants/{0}/templates/rewards",
                chefId: chefId,
                objectName: "quest_chef_chest.object");
        }

        public string GetChefChestRoomModuleDescribedPath(
            int chefId)
        {
            // Room module description of the chef chest, also from the rewards folder.
            return CombinePath(
                format: "dynamic/features/chef/restaurants/{0}/templates/rewards",
                chefId: chefId,
                objectName: "brm_description_chef_chest.object");
        }

        public string GetChefChestBffPath(int chefId)
        {
            // Bff chest template. Its file name is appended unchanged, so the asset must carry
            // exactly this name.
            return CombinePath(
                format: "dynamic/features/chef/restaurants/{0}/templates/rewards",
                chefId: chefId,
                objectName: "bff_chef_chest#.object");
        }

        public string GetChefChestRegularPath(int chefId)
        {
            // Regular chef chest template, in the same rewards folder.
            return CombinePath(
                format: "dynamic/features/chef/restaurants/{0}/templates/rewards",
                chefId: chefId,
                objectName: "regular_chef_chest.object");
        }

        public string GetSummaryIngredientsViewPath(int chefId)
        {
            // This folder sits at summary/ingredients_from_chest directly under the restaurant,
            // not under templates like the summary ingredient templates.
            return CombinePath(
                format: "dynamic/features/chef/restaurants/{0}/summary/ingredients_from_chest",
                chefId: chefId,
                objectName: "scene.object");
        }

        public string GetTutorialPath(int chefId)
        {
            // The ingredient request step below shares this tutorial folder. The golden pantry
            // tutorial has its own tutorial_golden_pantry folder.
            return CombinePath(
                format: "dynamic/features/chef/restaurants/{0}/meta/tutorial",
                chefId: chefId,
                objectName: "scene.object");
        }

        public string GetIngredientPopupAskForIngredientTutorialStepViewPath(
            int chefId)
        {
            // Ask-for-ingredient step of the ingredient popup tutorial, from the main tutorial
            // folder.
            return CombinePath(
                format: "dynamic/features/chef/restaurants/{0}/meta/tutorial",
                chefId: chefId,
                objectName: "ingredient_request.object");
        }

        public string GetFeaturedDockIconPath(int chefId)
        {
            // The dock icon folder sits directly under the restaurant, outside meta.
            return CombinePath(
                format: "dynamic/features/chef/restaurants/{0}/fd_icon",
                chefId: chefId,
                objectName: "scene.object");
        }

        /// <summary>
        /// Shared by all restaurants. The template has no placeholder, so the path does not depend
        /// on a restaurant number.
        /// </summary>
        public string GetFeaturedDockIconWrapperPath()
        {
            // chefId is left null. The template has no {0}, so nothing is substituted and the
            // result is "dynamic/features/chef/common/fd_icon_wrapper/scene.object".
            return CombinePath(
                format: "dynamic/features/chef/common/fd_icon_wrapper",
                objectName: "scene.object");
        }

        /// <summary>
        /// All three popup kinds share the collect popup bundle and differ only by file name.
        /// </summary>
        public string GetCollectIngredientsPopupPath(
            int chefId,
            ChefCollectIngredientsPopupType ingredientsPopupType)
        {
            // All three popup kinds use this one popup folder, so they share the bundle id
            // returned by GetCollectIngredientsPopupBundleId.
            switch (ingredientsPopupType)
            {
                // NotFromChest uses "collect_ingredients.object" instead of the "scene" names used
                // for chest popups.
                case ChefCollectIngredientsPopupType.NotFromChest:
                    return CombinePath(
                        format: "dynamic/features/chef/restaurants/{0}/popups/collect_ingredients_from_chests/popup",
                        chefId: chefId,
                        objectName: "collect_ingredients.object");
                // For chefId 8 this gives
                // ".../8/popups/collect_ingredients_from_chests/popup/scene.object".
                case ChefCollectIngredientsPopupType.FromChest:
                    return CombinePath(
                        format: "dynamic/features/chef/restaurants/{0}/popups/collect_ingredients_from_chests/popup",
                        chefId: chefId,
                        objectName: "scene.object");
                // Shuffle variant of the from-chest popup.
                case ChefCollectIngredientsPopupType.FromChestWithShuffle:
                    return CombinePath(
                        format: "dynamic/features/chef/restaurants/{0}/popups/collect_ingredients_from_chests/popup",
                        chefId: chefId,
                        objectName: "scene_shuffle.object");
                default:
                    throw new ArgumentOutOfRangeException(nameof(ingredientsPopupType), ingredientsPopupType, null);
            }
        }

        /// <summary>
        /// Built with string.Format directly rather than CombinePath, because the path has two
        /// extra folders: the chest type and the skin. The lowercased enum name serves as both the
        /// folder and the file name. The result looks like
        /// ".../{chefId}/popups/collect_ingredients_from_chests/{type}/{chestSkin}/{type}.object".
        /// </summary>
        public string GetCollectIngredientsChestPath(
            int chefId,
            ChestType chestType,
            string chestSkin)
        {
            // ToLower uses the current culture. The folder and file names therefore depend on the
            // device culture as well as on the enum name.
            var type = chestType.ToString().ToLower();
            // A null chestSkin formats as an empty string, leaving two adjacent slashes between
            // the type folder and the file name.
            var chestName = type;
            // chestSkin is inserted unchanged, so it has to match the folder name exactly,
            // including case.
            return string.Format("dynamic/features/chef/restaurants/{0}/popups/collect_ingredients_from_chests/{1}/{2}", chefId, type, chestSkin) + "/" + chestName + ".object";
        }

        /// <summary>
        /// Same layout as GetCollectIngredientsChestPath, but the file name gets a "_shuffle"
        /// suffix, for example "{type}_shuffle.object". Both methods must keep the same folder
        /// scheme for one chest's assets to sit together.
        /// </summary>
        public string GetIngredientsChestWithShufflePath(
            int chefId,
            ChestType chestType,
            string chestSkin)
        {
            // Uses the same culture-dependent lowercasing as GetCollectIngredientsChestPath, so on
            // one device both methods produce the same type folder.
            var type = chestType.ToString().ToLower();
            var chestName = type;
            // Differs from the non-shuffle path only in the file name suffix. A null chestSkin
            // again leaves an empty folder segment.
            return string.Format("dynamic/features/chef/restaurants/{0}/popups/collect_ingredients_from_chests/{1}/{2}", chefId, type, chestSkin) + "/" + chestName + "_shuffle.object";
        }

        public string GetCollectIngredientsFromChestPopupConfigPath(
            int chefId)
        {
            // The popup's JSON config sits in the popup folder, next to the popup scenes and the
            // shuffle popups.
            return CombinePath(
                format: "dynamic/features/chef/restaurants/{0}/popups/collect_ingredients_from_chests/popup",
                chefId: chefId,
                objectName: "config.json");
        }

        public string GetCategoryCompleteOverlayPath(
            int chefId)
        {
            // Its folder also holds the category complete points fly and the seed bag popup.
            return CombinePath(
                format: "dynamic/features/chef/restaurants/{0}/meta/category_complete",
                chefId: chefId,
                objectName: "scene.object");
        }

        public string GetSecretCategoryUnlockedOverlayPath(
            int chefId)
        {
            // Secret category unlocked overlay, in its own folder and distinct from
            // secret_category_success.
            return CombinePath(
                format: "dynamic/features/chef/restaurants/{0}/meta/secret_category_unlocked",
                chefId: chefId,
                objectName: "scene.object");
        }

        public string GetRestaurantCompletedPopupPath(int chefId)
        {
            // The completion popup folder holds this scene, the cook-off round popup, the secret
            // popup, the diner badge and both completion fly assets.
            return CombinePath(
                format: "dynamic/features/chef/restaurants/{0}/meta/popups/restaurant_completion_popup",
                chefId: chefId,
                objectName: "scene.object");
        }

        public string GetRoundCompletedPopupPath(int chefId)
        {
            // Round completed uses "cook_off.object" in the completion popup folder. The header
            // getter has a different "cook_off.object" under meta/header.
            return CombinePath(
                format: "dynamic/features/chef/restaurants/{0}/meta/popups/restaurant_completion_popup",
                chefId: chefId,
                objectName: "cook_off.object");
        }

        public string GetSecretCategoryCompletedPopupPath(int chefId)
        {
            // Secret category completed popup, in the restaurant completion folder.
            return CombinePath(
                format: "dynamic/features/chef/restaurants/{0}/meta/popups/restaurant_completion_popup",
                chefId: chefId,
                objectName: "secret.object");
        }

        public string GetHugeSuccessPopupPath(int chefId)
        {
            // Comes from secret_category_success, a folder separate from the secret category
            // unlocked overlay.
            return CombinePath(
                format: "dynamic/features/chef/restaurants/{0}/meta/secret_category_success",
                chefId: chefId,
                objectName: "scene.object");
        }

        public string GetRestaurantCompletedBadgePath(int chefId)
        {
            // Badge shown in the completion popup, from the same folder.
            return CombinePath(
                format: "dynamic/features/chef/restaurants/{0}/meta/popups/restaurant_completion_popup",
                chefId: chefId,
                objectName: "diner_badge.object");
        }

        public string GetStartCookingPopupPath(int chefId)
        {
            // For chefId 2 this gives ".../2/popups/start_cooking/scene.object", under popups
            // rather than meta/popups.
            return CombinePath(
                format: "dynamic/features/chef/restaurants/{0}/popups/start_cooking",
                chefId: chefId,
                objectName: "scene.object");
        }

        public string GetCollectPantryPassPopupPath(int chefId)
        {
            // The benefit variant below shares the collect_pantry_pass folder.
            return CombinePath(
                format: "dynamic/features/chef/restaurants/{0}/popups/collect_pantry_pass",
                chefId: chefId,
                objectName: "scene.object");
        }

        public string GetCollectPantryPassBenefitPopupPath(int chefId)
        {
            // Benefit scene of the collect pantry pass popup.
            return CombinePath(
                format: "dynamic/features/chef/restaurants/{0}/popups/collect_pantry_pass",
                chefId: chefId,
                objectName: "benefit_scene.object");
        }

        public string GetPantryShelfTemplatePath(int chefId)
        {
            // Same file name as the golden pantry shelf, but in the pantry inventory folder.
            return CombinePath(
                format: "dynamic/features/chef/restaurants/{0}/meta/inventory",
                chefId: chefId,
                objectName: "shelf.object");
        }

        public string GetGoldenPantryShelfTemplatePath(int chefId)
        {
            // Golden pantry counterpart of GetPantryShelfTemplatePath.
            return CombinePath(
                format: "dynamic/features/chef/restaurants/{0}/meta/inventory_golden_pantry",
                chefId: chefId,
                objectName: "shelf.object");
        }

        public string GetBffBadgeViewPath(int chefId)
        {
            // The badge view and the badge content share bingo/bff_badge, a folder outside meta.
            return CombinePath(
                format: "dynamic/features/chef/restaurants/{0}/bingo/bff_badge",
                chefId: chefId,
                objectName: "pa_over_bff_badge#.object");
        }

        public string GetBffBadgeContentPath(
            int chefId)
        {
            // Badge content, in the same bingo/bff_badge folder as the badge view.
            return CombinePath(
                format: "dynamic/features/chef/restaurants/{0}/bingo/bff_badge",
                chefId: chefId,
                objectName: "badge.object");
        }

        /// <summary>
        /// The default badge and the secret category badge come from different folders but use the
        /// same file name.
        /// </summary>
        public string GetBadgeChatPath(
            int chefId,
            ChefAchievementBadgeType badgeType)
        {
            // Both cases use "chat.object", so the folder alone decides which badge asset is
            // returned.
            switch (badgeType)
            {
                case ChefAchievementBadgeType.Default:
                    // For chefId 4 this gives ".../4/badge/chef_completion/chat.object".
                    return CombinePath(
                        format: "dynamic/features/chef/restaurants/{0}/badge/chef_completion",
                        chefId: chefId,
                        objectName: "chat.object");
                case ChefAchievementBadgeType.SecretCategory:
                    // The secret category badge comes from chef_secret_completion.
                    return CombinePath(
                        format: "dynamic/features/chef/restaurants/{0}/badge/chef_secret_completion",
                        chefId: chefId,
                        objectName: "chat.object");
                default:
                    throw new ArgumentOutOfRangeException(nameof(badgeType), badgeType, null);
            }
        }

        public string GetBadgeLeaderboardPath(
            int chefId,
            ChefAchievementBadgeType badgeType)
        {
            // Mirrors GetBadgeChatPath, with "leaderboard.object" in the same two folders.
            switch (badgeType)
            {
                case ChefAchievementBadgeType.Default:
                    // Default badge for the leaderboard, from chef_completion.
                    return CombinePath(
                        format: "dynamic/features/chef/restaurants/{0}/badge/chef_completion",
                        chefId: chefId,
                        objectName: "leaderboard.object");
                case ChefAchievementBadgeType.SecretCategory:
                    // Secret category badge for the leaderboard, from chef_secret_completion.
                    return CombinePath(
                        format: "dynamic/features/chef/restaurants/{0}/badge/chef_secret_completion",
                        chefId: chefId,
                        objectName: "leaderboard.object");
                default:
                    throw new ArgumentOutOfRangeException(nameof(badgeType), badgeType, null);
            }
        }

        public string GetLeaderBoardTableItemViewPath(
            int chefId)
        {
            // One user's row in the leaderboard table, from the leaderboard folder.
            return CombinePath(
                format: "dynamic/features/chef/restaurants/{0}/meta/leaderboard",
                chefId: chefId,
                objectName: "line_for_user.object");
        }

        public string GetBadgeProfilePath(int chefId)
        {
            // Profile badge from badge/inventory, a folder separate from the two completion badge
            // folders.
            return CombinePath(
                format: "dynamic/features/chef/restaurants/{0}/badge/inventory",
                chefId: chefId,
                objectName: "scene.object");
        }

        public string GetBannersPanelViewPath(
            int chefId)
        {
            // The special_dish folder holds the banners panel and every banner getter below, each
            // as a separate file.
            return CombinePath(
                format: "dynamic/features/chef/restaurants/{0}/meta/special_dish",
                chefId: chefId,
                objectName: "banners_panel.object");
        }

        public string GetSpecialDishBannerViewPath(
            int chefId)
        {
            // Special dish details banner.
            return CombinePath(
                format: "dynamic/features/chef/restaurants/{0}/meta/special_dish",
                chefId: chefId,
                objectName: "special_dish_details.object");
        }

        public string GetSpecialDishComingSoonViewPath(
            int chefId)
        {
            // Coming-soon banner for the special dish.
            return CombinePath(
                format: "dynamic/features/chef/restaurants/{0}/meta/special_dish",
                chefId: chefId,
                objectName: "special_dish_coming_soon.object");
        }

        public string GetLeaderBoardPreviewBannerViewPath(
            int chefId)
        {
            // Leaderboard preview banner, kept in special_dish rather than in the leaderboard
            // folder.
            return CombinePath(
                format: "dynamic/features/chef/restaurants/{0}/meta/special_dish",
                chefId: chefId,
                objectName: "leaderboard_banner.object");
        }

        public string GetGardenFeatureAreaViewPath(
            int chefId)
        {
            // Garden feature banner, also kept in special_dish.
            return CombinePath(
                format: "dynamic/features/chef/restaurants/{0}/meta/special_dish",
                chefId: chefId,
                objectName: "garden_banner.object");
        }

        public string GetMissionBannerViewPath(
            int chefId)
        {
            // Mission banner in the special_dish folder.
            return CombinePath(
                format: "dynamic/features/chef/restaurants/{0}/meta/special_dish",
                chefId: chefId,
                objectName: "mission_banner.object");
        }

        public string GetChefIngredientInfoPopupPath(
            int chefId)
        {
            // The ingredient details popup folder is shared with the remove-seed popup and the
            // garden info popup and its contents.
            return CombinePath(
                format: "dynamic/features/chef/restaurants/{0}/meta/popups/ingredient_details_popup_with_dishes",
                chefId: chefId,
                objectName: "scene.object");
        }

        public string GetChefIngredientInfoPopupContentItemPath(
            int chefId)
        {
            // One content item of the ingredient info popup.
            return CombinePath(
                format: "dynamic/features/chef/restaurants/{0}/meta/popups/ingredient_details_popup_with_dishes",
                chefId: chefId,
                objectName: "content.object");
        }

        public string GetTiersPopupConfigPath(
            int chefId)
        {
            // For chefId 3 this gives ".../3/meta/tiers/config.json".
            return CombinePath(
                format: "dynamic/features/chef/restaurants/{0}/meta/tiers",
                chefId: chefId,
                objectName: "config.json");
        }

        public string GetTiersPopupUserAvatarPath(
            int chefId)
        {
            // Player frame avatar for the tiers popup.
            return CombinePath(
                format: "dynamic/features/chef/restaurants/{0}/meta/tiers",
                chefId: chefId,
                objectName: "player_frame.object");
        }

        public string GetTiersPopupContentItemPath(
            int chefId)
        {
            // Tier progress content item.
            return CombinePath(
                format: "dynamic/features/chef/restaurants/{0}/meta/tiers",
                chefId: chefId,
                objectName: "tier_progress.object");
        }

        public string GetTiersPopupTierItemPath(
            int chefId)
        {
            // Single tier item of the tiers popup.
            return CombinePath(
                format: "dynamic/features/chef/restaurants/{0}/meta/tiers",
                chefId: chefId,
                objectName: "tier.object");
        }

        public string GetTiersPopupBenefitItemPath(
            int chefId)
        {
            // Benefit tooltip item of the tiers popup.
            return CombinePath(
                format: "dynamic/features/chef/restaurants/{0}/meta/tiers",
                chefId: chefId,
                objectName: "tooltip_item.object");
        }

        public string GetTierLevelUpPopupPath(
            int chefId)
        {
            // The level-up popup has its own folder under meta/popups, separate from meta/tiers.
            return CombinePath(
                format: "dynamic/features/chef/restaurants/{0}/meta/popups/tier_levelup_popup",
                chefId: chefId,
                objectName: "scene.object");
        }

        public string GetTiersBenefitsPopupPath(
            int chefId)
        {
            // Its cell, tier and benefit items share meta/tier_benefits with this scene.
            return CombinePath(
                format: "dynamic/features/chef/restaurants/{0}/meta/tier_benefits",
                chefId: chefId,
                objectName: "scene.object");
        }

        public string GetTiersBenefitsPopupCellItemPath(
            int chefId)
        {
            // Cell item of the tier benefits popup.
            return CombinePath(
                format: "dynamic/features/chef/restaurants/{0}/meta/tier_benefits",
                chefId: chefId,
                objectName: "cell_item.object");
        }

        public string GetTiersBenefitsPopupTierItemPath(
            int chefId)
        {
            // Tier item of the tier benefits popup.
            return CombinePath(
                format: "dynamic/features/chef/restaurants/{0}/meta/tier_benefits",
                chefId: chefId,
                objectName: "tier_item.object");
        }

        public string GetTiersBenefitsPopupBenefitItemPath(
            int chefId)
        {
            // Benefit item of the tier benefits popup.
            return CombinePath(
                format: "dynamic/features/chef/restaurants/{0}/meta/tier_benefits",
                chefId: chefId,
                objectName: "benefit_item.object");
        }

        public string GetRecompletionTooltipPath(
            int chefId)
        {
            // The recompletion tooltip sits in meta/header together with its config and both
            // header views.
            return CombinePath(
                format: "dynamic/features/chef/restaurants/{0}/meta/header",
                chefId: chefId,
                objectName: "recompletion_tooltip.object");
        }

        public string GetRecompletionTooltipConfigPath(
            int chefId)
        {
            // The header folder's config.json, a different file from the other config.json paths
            // because the folder differs.
            return CombinePath(
                format: "dynamic/features/chef/restaurants/{0}/meta/header",
                chefId: chefId,
                objectName: "config.json");
        }

        public string GetLeaderBoardClassChangePopupPath(
            int chefId)
        {
            // Class change popup scene. The tier icon below shares its folder.
            return CombinePath(
                format: "dynamic/features/chef/restaurants/{0}/meta/popups/leaderboard_class_change_popup",
                chefId: chefId,
                objectName: "scene.object");
        }

        public string GetLeaderBoardClassChangeTierIconPath(
            int chefId)
        {
            // Tier icon for the class change popup.
            return CombinePath(
                format: "dynamic/features/chef/restaurants/{0}/meta/popups/leaderboard_class_change_popup",
                chefId: chefId,
                objectName: "tier_icon.object");
        }

        public string GetLeaderBoardTableComponentConfigPath(
            int chefId)
        {
            // Leaderboard table config JSON, in the same folder as the leaderboard scene.
            return CombinePath(
                format: "dynamic/features/chef/restaurants/{0}/meta/leaderboard",
                chefId: chefId,
                objectName: "config.json");
        }

        /// <summary>
        /// All tip owners share one "tips_banners" bundle and differ only by file name. Any other
        /// owner throws.
        /// </summary>
        public string GetTipPath(int chefId, ChefTipOwner owner)
        {
            // Each mapped owner gets a distinct file name in one tips_banners folder.
            switch (owner)
            {
                case ChefTipOwner.BuyCardsScreen:
                    // For chefId 2 this gives ".../2/room_tips/tips_banners/scene.object".
                    return CombinePath(
                        format: "dynamic/features/chef/restaurants/{0}/room_tips/tips_banners",
                        chefId: chefId,
                        objectName: "scene.object");
                case ChefTipOwner.CollectIngredientsPopup:
                    // The collect popup owner gets "scene_popup.object".
                    return CombinePath(
                        format: "dynamic/features/chef/restaurants/{0}/room_tips/tips_banners",
                        chefId: chefId,
                        objectName: "scene_popup.object");
                case ChefTipOwner.GardenPage:
                    // The garden page owner gets "scene_garden.object".
                    return CombinePath(
                        format: "dynamic/features/chef/restaurants/{0}/room_tips/tips_banners",
                        chefId: chefId,
                        objectName: "scene_garden.object");
                default:
                    throw new ArgumentOutOfRangeException(nameof(owner), owner, null);
            }
        }

        public string GetMissionCoolOffTipPath(int chefId)
        {
            // Mission tips share room_tips/tips_missions with the started, progression,
            // ready-to-collect and new basket chase tips.
            return CombinePath(
                format: "dynamic/features/chef/restaurants/{0}/room_tips/tips_missions",
                chefId: chefId,
                objectName: "timer.object");
        }

        public string GetMissionStartedTipPath(int chefId)
        {
            // "new_basket_chase.object" here and "new_basket_chase_benefit.object" in
            // GetMissionNewBasketChaseTipPath are separate files.
            return CombinePath(
                format: "dynamic/features/chef/restaurants/{0}/room_tips/tips_missions",
                chefId: chefId,
                objectName: "new_basket_chase.object");
        }

        public string GetMissionProgressionTipPath(
            int chefId,
            ChefTipMissionProgressionType tipType)
        {
            // Three progression kinds, each with its own file in tips_missions. Any other value
            // throws.
            switch (tipType)
            {
                case ChefTipMissionProgressionType.BasketChase:
                    // For chefId 5 this gives ".../5/room_tips/tips_missions/basket_chase.object".
                    return CombinePath(
                        format: "dynamic/features/chef/restaurants/{0}/room_tips/tips_missions",
                        chefId: chefId,
                        objectName: "basket_chase.object");
                case ChefTipMissionProgressionType.WonderfulJob:
                    // WonderfulJob maps to "wonderful_tip.object".
                    return CombinePath(
                        format: "dynamic/features/chef/restaurants/{0}/room_tips/tips_missions",
                        chefId: chefId,
                        objectName: "wonderful_tip.object");
                case ChefTipMissionProgressionType.OneMoreToGo:
                    // OneMoreToGo maps to "one_more_tip.object".
                    return CombinePath(
                        format: "dynamic/features/chef/restaurants/{0}/room_tips/tips_missions",
                        chefId: chefId,
                        objectName: "one_more_tip.object");
                default:
                    throw new ArgumentOutOfRangeException(nameof(tipType), tipType, null);
            }
        }

        public string GetMissionReadyToCollectTipPath(int chefId)
        {
            // Ready-to-collect tip, as "maxed_tip.object".
            return CombinePath(
                format: "dynamic/features/chef/restaurants/{0}/room_tips/tips_missions",
                chefId: chefId,
                objectName: "maxed_tip.object");
        }

        public string GetMissionNewBasketChaseTipPath(int chefId)
        {
            // Benefit variant of the new basket chase tip.
            return CombinePath(
                format: "dynamic/features/chef/restaurants/{0}/room_tips/tips_missions",
                chefId: chefId,
                objectName: "new_basket_chase_benefit.object");
        }

        public string GetMainPageTipPath(
            int chefId,
            ChefMainPageTipType tipType)
        {
            // All four main page tip kinds resolve into meta/tips_kitchen.
            switch (tipType)
            {
                case ChefMainPageTipType.MidTierGift:
                    // For chefId 2 this gives ".../2/meta/tips_kitchen/next_mid.object".
                    return CombinePath(
                        format: "dynamic/features/chef/restaurants/{0}/meta/tips_kitchen",
                        chefId: chefId,
                        objectName: "next_mid.object");
                case ChefMainPageTipType.TierLevelUp:
                    // Tier level-up tip, as "next_tier.object".
                    return CombinePath(
                        format: "dynamic/features/chef/restaurants/{0}/meta/tips_kitchen",
                        chefId: chefId,
                        objectName: "next_tier.object");
                case ChefMainPageTipType.LeaderBoardFriend:
                    // LeaderBoardFriend maps to "leaderboard_tip_passed.object", and
                    // LeaderBoardClosestFriend below maps to "leaderboard_tip.object".
                    return CombinePath(
                        format: "dynamic/features/chef/restaurants/{0}/meta/tips_kitchen",
                        chefId: chefId,
                        objectName: "leaderboard_tip_passed.object");
                case ChefMainPageTipType.LeaderBoardClosestFriend:
                    // Closest-friend tip, as "leaderboard_tip.object".
                    return CombinePath(
                        format: "dynamic/features/chef/restaurants/{0}/meta/tips_kitchen",
                        chefId: chefId,
                        objectName: "leaderboard_tip.object");
                default:
                    // Unlike the other switches, this exception carries a message instead of the
                    // rejected value.
                    throw new ArgumentOutOfRangeException(nameof(tipType), "Unsupported tipType");
            }
        }

        public string GetFoodieMainPageBackgroundPath(int chefId)
        {
            // This variant's background comes from meta/main_background, while
            // GetMainPageBackgroundPath uses meta/kitchen_background.
            return CombinePath(
                format: "dynamic/features/chef/restaurants/{0}/meta/main_background",
                chefId: chefId,
                objectName: "scene.object");
        }

        public string GetMainPageBackgroundPath(int chefId)
        {
            // For chefId 6 this gives ".../6/meta/kitchen_background/scene.object".
            return CombinePath(
                format: "dynamic/features/chef/restaurants/{0}/meta/kitchen_background",
                chefId: chefId,
                objectName: "scene.object");
        }

        public string GetChefSplashScreenPath(int chefId)
        {
            // The splash screen and GetMainBackgroundPath both come from
            // meta/preloader_background, as "preloader" and "bg_kitchen".
            return CombinePath(
                format: "dynamic/features/chef/restaurants/{0}/meta/preloader_background",
                chefId: chefId,
                objectName: "preloader.object");
        }

        public string GetMainBackgroundPath(int chefId)
        {
            // The main background is read from the preloader folder, not from kitchen_background.
            return CombinePath(
                format: "dynamic/features/chef/restaurants/{0}/meta/preloader_background",
                chefId: chefId,
                objectName: "bg_kitchen.object");
        }

        /// <summary>
        /// The gift center asset lives outside the chef folder tree. The restaurant number is
        /// appended to "chef_v", for example chefId 4 gives
        /// "dynamic/features/giftCenter/icon/chef_v4/restricted.object".
        /// </summary>
        public string GetGiftCenterRestrictedIconPath(int chefId)
        {
            // The template has no {1}, so only chefId takes part in the path.
            return CombinePath(
                format: "dynamic/features/giftCenter/icon/chef_v{0}",
                chefId: chefId,
                objectName: "restricted.object");
        }

        /// <summary>
        /// Same "chef_v{0}" naming as the restricted icon, under the gift center tooltip folder.
        /// </summary>
        public string GetGiftCenterTooltipPath(int chefId)
        {
            // For chefId 4 this gives
            // "dynamic/features/giftCenter/tooltip/chef_v4/tooltip.object".
            return CombinePath(
                format: "dynamic/features/giftCenter/tooltip/chef_v{0}",
                chefId: chefId,
                objectName: "tooltip.object");
        }

        /// <summary>
        /// Both header types come from the "meta/header" bundle. Other types throw.
        /// </summary>
        public string GetHeaderPath(int chefId, ChefHeaderType headerType)
        {
            // Two header types are mapped, and both sit beside the recompletion tooltip and its
            // config.
            switch (headerType)
            {
                case ChefHeaderType.Regular:
                    // For chefId 9 this gives ".../9/meta/header/regular.object".
                    return CombinePath(
                        format: "dynamic/features/chef/restaurants/{0}/meta/header",
                        chefId: chefId,
                        objectName: "regular.object");
                case ChefHeaderType.CookOffChallenge:
                    // Cook-off challenge header, a different file from the completion folder's
                    // "cook_off.object".
                    return CombinePath(
                        format: "dynamic/features/chef/restaurants/{0}/meta/header",
                        chefId: chefId,
                        objectName: "cook_off.object");
                default:
                    throw new ArgumentOutOfRangeException(nameof(headerType), headerType, null);
            }
        }

        public string GetSecretCategoryUnlockAnimationPath(int chefId)
        {
            // The unlock animation comes from meta/kitchen_fiery_upgrade_anim.
            return CombinePath(
                format: "dynamic/features/chef/restaurants/{0}/meta/kitchen_fiery_upgrade_anim",
                chefId: chefId,
                objectName: "scene.object");
        }

        /// <summary>
        /// Shared by all restaurants. The path does not depend on a restaurant number.
        /// </summary>
        public string GetChefStarterPackPopupPath()
        {
            // With no restaurant number the result is
            // "dynamic/features/chef/common/popups/starter_pack/win_pack.object".
            return CombinePath(
                format: "dynamic/features/chef/common/popups/starter_pack",
                objectName: "win_pack.object");
        }

        public string GetPantryPassesTooltipPath(int chefId)
        {
            // The pantry pass tooltip shares meta/inventory with the pantry scene and shelf.
            return CombinePath(
                format: "dynamic/features/chef/restaurants/{0}/meta/inventory",
                chefId: chefId,
                objectName: "pp_tooltip.object");
        }

        public string GetPantryPassViewPath(int chefId)
        {
            // Pantry pass view, from the pantry inventory folder.
            return CombinePath(
                format: "dynamic/features/chef/restaurants/{0}/meta/inventory",
                chefId: chefId,
                objectName: "pantry_pass.object");
        }

        public string GetPantryPassBenefitViewPath(
            int chefId)
        {
            // The tier benefit view of the pantry pass, also in meta/inventory.
            return CombinePath(
                format: "dynamic/features/chef/restaurants/{0}/meta/inventory",
                chefId: chefId,
                objectName: "tiers_pantry_pass.object");
        }

        public string GetGoldenPantryConfirmPicksPopupPath(int chefId)
        {
            // The confirmation_pantry_pass folder holds the confirm-picks, wait-a-second,
            // hurry-up, shelf and expiration assets.
            return CombinePath(
                format: "dynamic/features/chef/restaurants/{0}/meta/popups/confirmation_pantry_pass",
                chefId: chefId,
                objectName: "scene_are_you_done_great_picks.object");
        }

        public string GetGoldenPantryWaitASecondPopupPath(int chefId)
        {
            // Wait-a-second popup, from the confirmation folder.
            return CombinePath(
                format: "dynamic/features/chef/restaurants/{0}/meta/popups/confirmation_pantry_pass",
                chefId: chefId,
                objectName: "scene_wait_second.object");
        }

        public string GetPantryPassHurryUpPopupPath(int chefId)
        {
            // Hurry-up popup, from the same confirmation folder.
            return CombinePath(
                format: "dynamic/features/chef/restaurants/{0}/meta/popups/confirmation_pantry_pass",
                chefId: chefId,
                objectName: "hurry_up.object");
        }

        public string GetGoldenPantryConfirmPicksPopupShelfPath(int chefId)
        {
            // A shelf inside the confirm-picks popup, separate from both pantry shelf templates.
            return CombinePath(
                format: "dynamic/features/chef/restaurants/{0}/meta/popups/confirmation_pantry_pass",
                chefId: chefId,
                objectName: "shelf.object");
        }

        public string GetMainPageGoldenPantryButtonTooltipPath(int chefId)
        {
            // This tooltip and the pass benefit tooltip below come from the kitchen folder, not
            // from a pantry folder.
            return CombinePath(
                format: "dynamic/features/chef/restaurants/{0}/meta/kitchen",
                chefId: chefId,
                objectName: "pantry_pass_main_page_tooltip.object");
        }

        public string GetMainPagePantryPassBenefitTooltipPath(int chefId)
        {
            // Pantry pass class benefit tooltip for the main page.
            return CombinePath(
                format: "dynamic/features/chef/restaurants/{0}/meta/kitchen",
                chefId: chefId,
                objectName: "pantry_pass_class_benefit_tooltip.object");
        }

        public string GetGoldenPantryTutorialPath(int chefId)
        {
            // Only "step_1.object" is resolved, and no getter in this class builds other step
            // names.
            return CombinePath(
                format: "dynamic/features/chef/restaurants/{0}/meta/tutorial_golden_pantry",
                chefId: chefId,
                objectName: "step_1.object");
        }

        public string GetGoldenPantryRulesPopupPath(int chefId)
        {
            // Golden pantry rules popup, in its own popup folder.
            return CombinePath(
                format: "dynamic/features/chef/restaurants/{0}/meta/popups/pantry_pass_rule_popup",
                chefId: chefId,
                objectName: "scene.object");
        }

        public string GetGoldenPantryBasketPath(int chefId)
        {
            // Basket view, from the golden pantry inventory folder.
            return CombinePath(
                format: "dynamic/features/chef/restaurants/{0}/meta/inventory_golden_pantry",
                chefId: chefId,
                objectName: "basket.object");
        }

        public string GetGoldenPantryLazyMenuButtonViewPath(
            int chefId)
        {
            // Lazy menu button, in the same golden pantry folder.
            return CombinePath(
                format: "dynamic/features/chef/restaurants/{0}/meta/inventory_golden_pantry",
                chefId: chefId,
                objectName: "btn_menu.object");
        }

        public string GetGoldenPantryPageConfigPath(
            int chefId)
        {
            // For chefId 3 this gives ".../3/meta/inventory_golden_pantry/config.json".
            return CombinePath(
                format: "dynamic/features/chef/restaurants/{0}/meta/inventory_golden_pantry",
                chefId: chefId,
                objectName: "config.json");
        }

        public string GetLeaderBoardThresholdViewPath(int chefId)
        {
            // The view shown below the leaderboard threshold, as "user_lock.object".
            return CombinePath(
                format: "dynamic/features/chef/restaurants/{0}/meta/leaderboard",
                chefId: chefId,
                objectName: "user_lock.object");
        }

        public string GetLeaderBoardLoginViewPath(
            int chefId)
        {
            // Login view for the leaderboard, as "user_not_connect_fb.object".
            return CombinePath(
                format: "dynamic/features/chef/restaurants/{0}/meta/leaderboard",
                chefId: chefId,
                objectName: "user_not_connect_fb.object");
        }

        /// <summary>
        /// All tabs live in the leaderboard bundle. An unmapped tab type throws.
        /// </summary>
        public string GetLeaderBoardTabViewPath(
            int chefId,
            ChefLeaderBoardTabType tabType)
        {
            // Three tab types map to three files in the leaderboard folder.
            switch (tabType)
            {
                case ChefLeaderBoardTabType.Global:
                    // For chefId 2 this gives ".../2/meta/leaderboard/tab_global.object".
                    return CombinePath(
                        format: "dynamic/features/chef/restaurants/{0}/meta/leaderboard",
                        chefId: chefId,
                        objectName: "tab_global.object");
                case ChefLeaderBoardTabType.Friends:
                    // Friends tab.
                    return CombinePath(
                        format: "dynamic/features/chef/restaurants/{0}/meta/leaderboard",
                        chefId: chefId,
                        objectName: "tab_friends.object");
                case ChefLeaderBoardTabType.ChefClass:
                    // ChefClass tab, as "tab_class.object".
                    return CombinePath(
                        format: "dynamic/features/chef/restaurants/{0}/meta/leaderboard",
                        chefId: chefId,
                        objectName: "tab_class.object");
                default:
                    throw new ArgumentOutOfRangeException(nameof(tabType), tabType, null);
            }
        }

        public string GetTiersPopupLeaderBoardUnavailableTooltipPath(
            int chefId)
        {
            // Tooltip for an unavailable leaderboard, kept in meta/tiers rather than in the
            // leaderboard folder.
            return CombinePath(
                format: "dynamic/features/chef/restaurants/{0}/meta/tiers",
                chefId: chefId,
                objectName: "tooltip_leaderboard_unavailable.object");
        }

        public string GetShuffleRulesPopupPath(int chefId)
        {
            // The shuffle rules and confirmation popups live in the collect popup folder, so they
            // share its bundle id.
            return CombinePath(
                format: "dynamic/features/chef/restaurants/{0}/popups/collect_ingredients_from_chests/popup",
                chefId: chefId,
                objectName: "shuffle_rules.object");
        }

        public string GetShuffleConfirmationPopupPath(int chefId)
        {
            // Shuffle confirmation popup, as "are_you_sure_popup.object".
            return CombinePath(
                format: "dynamic/features/chef/restaurants/{0}/popups/collect_ingredients_from_chests/popup",
                chefId: chefId,
                objectName: "are_you_sure_popup.object");
        }

        public string GetLeaderBoardBannerViewPath(
            int chefId)
        {
            // Leaderboard banner, in the leaderboard folder and separate from the preview banner
            // in special_dish.
            return CombinePath(
                format: "dynamic/features/chef/restaurants/{0}/meta/leaderboard",
                chefId: chefId,
                objectName: "banner.object");
        }

        public string GetLeaderBoardRulesPopupPath(int chefId)
        {
            // Leaderboard rules popup, in its own popup folder.
            return CombinePath(
                format: "dynamic/features/chef/restaurants/{0}/meta/popups/leaderboard_rule_popup",
                chefId: chefId,
                objectName: "scene.object");
        }

        public string GetLeaderBoardUnlockedPopupPath(int chefId)
        {
            // Leaderboard unlocked popup, in its own popup folder.
            return CombinePath(
                format: "dynamic/features/chef/restaurants/{0}/meta/popups/leaderboard_unlocked_popup",
                chefId: chefId,
                objectName: "scene.object");
        }

        public string GetGardenLockedSpotViewPath(
            int chefId)
        {
            // The locked, empty, planted, planted-set and collect spot views all share
            // meta/garden.
            return CombinePath(
                format: "dynamic/features/chef/restaurants/{0}/meta/garden",
                chefId: chefId,
                objectName: "spot_locked.object");
        }

        public string GetGardenEmptySpotViewPath(int chefId)
        {
            // The empty spot maps to "spot_unlocked.object".
            return CombinePath(
                format: "dynamic/features/chef/restaurants/{0}/meta/garden",
                chefId: chefId,
                objectName: "spot_unlocked.object");
        }

        public string GetGardenUnavailablePopupPath(int chefId)
        {
            // Garden unavailable popup, in its own popup folder.
            return CombinePath(
                format: "dynamic/features/chef/restaurants/{0}/meta/popups/garden_unavailable_popup",
                chefId: chefId,
                objectName: "scene.object");
        }

        public string GetRemoveSeedConfirmationPopupPath(
            int chefId)
        {
            // The remove-seed confirmation comes from the ingredient details popup folder, not
            // from the garden folder.
            return CombinePath(
                format: "dynamic/features/chef/restaurants/{0}/meta/popups/ingredient_details_popup_with_dishes",
                chefId: chefId,
                objectName: "remove_popup.object");
        }

        /// <summary>
        /// This overload returns the plain planted spot, which has no set suffix.
        /// </summary>
        public string GetGardenPlantedSpotViewPath(int chefId)
        {
            // For chefId 3 this gives ".../3/meta/garden/spot_planted.object".
            return CombinePath(
                format: "dynamic/features/chef/restaurants/{0}/meta/garden",
                chefId: chefId,
                objectName: "spot_planted.object");
        }

        /// <summary>
        /// The set number becomes part of the file name. Example: setId 2 gives
        /// "spot_planted_set2.object". Each set needs its own asset in the garden bundle.
        /// </summary>
        public string GetGardenPlantedSpotViewPath(int chefId, int setId)
        {
            // Even setId 0 gives "spot_planted_set0.object" and never falls back to the plain
            // "spot_planted.object" of the one-argument overload.
            return CombinePath(
                format: "dynamic/features/chef/restaurants/{0}/meta/garden",
                chefId: chefId,
                objectName: $"spot_planted_set{setId}.object");
        }

        public string GetGardenReadyToCollectSpotViewPath(
            int chefId)
        {
            // Spot that is ready to collect, as "spot_collect.object".
            return CombinePath(
                format: "dynamic/features/chef/restaurants/{0}/meta/garden",
                chefId: chefId,
                objectName: "spot_collect.object");
        }

        public string GetGardenIngredientInfoPopupPath(
            int chefId)
        {
            // The garden variant of the ingredient info popup shares the ingredient details
            // folder.
            return CombinePath(
                format: "dynamic/features/chef/restaurants/{0}/meta/popups/ingredient_details_popup_with_dishes",
                chefId: chefId,
                objectName: "garden.object");
        }

        public string GetGardenIngredientInfoPlantingContentPath(
            int chefId)
        {
            // Planting content for the garden ingredient info popup.
            return CombinePath(
                format: "dynamic/features/chef/restaurants/{0}/meta/popups/ingredient_details_popup_with_dishes",
                chefId: chefId,
                objectName: "plant_seed_content.object");
        }

        public string GetGardenIngredientInfoRemovingContentPath(
            int chefId)
        {
            // Removing content for the same popup.
            return CombinePath(
                format: "dynamic/features/chef/restaurants/{0}/meta/popups/ingredient_details_popup_with_dishes",
                chefId: chefId,
                objectName: "remove_seed_content.object");
        }

        public string GetGardenSeedButtonLockedPath(int chefId)
        {
            // Locked seed button, in the garden folder.
            return CombinePath(
                format: "dynamic/features/chef/restaurants/{0}/meta/garden",
                chefId: chefId,
                objectName: "seed_btn_lock.object");
        }

        public string GetGardenSeedButtonUnlockedPath(
            int chefId)
        {
            // Unlocked seed button, in the garden folder.
            return CombinePath(
                format: "dynamic/features/chef/restaurants/{0}/meta/garden",
                chefId: chefId,
                objectName: "seed_btn_unlock.object");
        }

        public string GetGardenWateringMultiplierRulesPopupPath(
            int chefId)
        {
            // Watering multiplier rules popup, from garden_watering_x2_popup.
            return CombinePath(
                format: "dynamic/features/chef/restaurants/{0}/meta/popups/garden_watering_x2_popup",
                chefId: chefId,
                objectName: "scene.object");
        }

        public string GetGardenAutomaticWateringRulesPopupPath(
            int chefId)
        {
            // Automatic watering rules popup.
            return CombinePath(
                format: "dynamic/features/chef/restaurants/{0}/meta/popups/garden_auto_watering_popup",
                chefId: chefId,
                objectName: "scene.object");
        }

        public string GetGardenEliteAutomaticWateringRulesPopupPath(int chefId)
        {
            // Elite automatic watering rules, in its own popup folder.
            return CombinePath(
                format: "dynamic/features/chef/restaurants/{0}/meta/popups/garden_elite_auto_watering_popup",
                chefId: chefId,
                objectName: "scene.object");
        }

        public string GetGardenCloseConfirmationPopupPath(int chefId)
        {
            // The close confirmation uses the garden_auto_watering_sure_popup folder.
            return CombinePath(
                format: "dynamic/features/chef/restaurants/{0}/meta/popups/garden_auto_watering_sure_popup",
                chefId: chefId,
                objectName: "scene.object");
        }

        public string GetGardenSeedsUnlockedPopupPath(int chefId)
        {
            // The seeds unlocked popup comes from meta/category_complete, not from a garden
            // folder.
            return CombinePath(
                format: "dynamic/features/chef/restaurants/{0}/meta/category_complete",
                chefId: chefId,
                objectName: "seed_bag.object");
        }

        public string GetGardenBoostersInfoPopupPath(int chefId)
        {
            // Garden boosters info popup.
            return CombinePath(
                format: "dynamic/features/chef/restaurants/{0}/meta/popups/garden_boosters_popup",
                chefId: chefId,
                objectName: "scene.object");
        }

        public string GetGardenSecretPopupPath(int chefId)
        {
            // Garden secret spots popup.
            return CombinePath(
                format: "dynamic/features/chef/restaurants/{0}/meta/popups/garden_secret_spots_popup",
                chefId: chefId,
                objectName: "scene.object");
        }

        /// <summary>
        /// The boosters come from a common folder that every restaurant shares.
        /// </summary>
        public string GetGardenWateringMultiplierBoostViewPath()
        {
            // Gives "dynamic/features/chef/common/boosters/x2_booster/booster.object". Both
            // boosters use "booster.object" and differ only by folder.
            return CombinePath(
                format: "dynamic/features/chef/common/boosters/x2_booster",
                objectName: "booster.object");
        }

        public string GetGardenAutoWateringBoostViewPath()
        {
            // Auto-watering booster, from the autowatering folder.
            return CombinePath(
                format: "dynamic/features/chef/common/boosters/autowatering",
                objectName: "booster.object");
        }

        public string GetGardenRulesPopupPath(int chefId)
        {
            // Garden rules popup, in its own popup folder.
            return CombinePath(
                format: "dynamic/features/chef/restaurants/{0}/meta/popups/garden_rules_popup",
                chefId: chefId,
                objectName: "scene.object");
        }

        public string GetGardenLockedItemTooltipPath(int chefId)
        {
            // Locked item tooltip, from the garden folder.
            return CombinePath(
                format: "dynamic/features/chef/restaurants/{0}/meta/garden",
                chefId: chefId,
                objectName: "garden_tooltip.object");
        }

        public string GetSpecialDishInfoPopupPath(int chefId)
        {
            // The special dish info popup uses the kitchen_special_branding_popup folder.
            return CombinePath(
                format: "dynamic/features/chef/restaurants/{0}/meta/popups/kitchen_special_branding_popup",
                chefId: chefId,
                objectName: "scene.object");
        }

        public string GetMissionRulesPopupPath(int chefId)
        {
            // Mission rules popup, in its own popup folder.
            return CombinePath(
                format: "dynamic/features/chef/restaurants/{0}/meta/popups/mission_rules_popup",
                chefId: chefId,
                objectName: "scene.object");
        }

        /// <summary>
        /// The path lives in the friend center feature's folder, not the chef folder, and is the
        /// same for every restaurant.
        /// </summary>
        public string GetHelpFriendsPopupPath()
        {
            // With no chefId and no {0} the result is
            // "dynamic/features/friend_center/friends_center/help_friends_popup.object".
            return CombinePath(
                format: "dynamic/features/friend_center/friends_center",
                objectName: "help_friends_popup.object");
        }

        public string GetHelpFriendsRequestTemplatePath()
        {
            // Request template, in the same friend center folder as the popup.
            return CombinePath(
                format: "dynamic/features/friend_center/friends_center",
                objectName: "help_friends_template.object");
        }

        /// <summary>
        /// The logo owner picks the character folder, and dishId becomes the item subfolder.
        /// Example: FeatureArea, chefId 5, dishId 9 gives
        /// ".../5/characters/special_dish/9/scene.object".
        /// </summary>
        public string GetSpecialDishLogoPath(
            int chefId,
            int dishId,
            SpecialDishLogoOwnerType logoOwnerType)
        {
            // Each owner picks a characters subfolder, and dishId fills {1} in all three cases.
            switch (logoOwnerType)
            {
                case SpecialDishLogoOwnerType.FeatureArea:
                    return CombinePath(
                        format: "dynamic/features/chef/restaurants/{0}/characters/special_dish/{1}",
                        chefId: chefId,
                        objectName: "scene.object",
                        packageId: dishId);
                case SpecialDishLogoOwnerType.CookingAnimation:
                    // For chefId 5 and dishId 9 this gives
                    // ".../5/characters/kitchen/9/scene.object".
                    return CombinePath(
                        format: "dynamic/features/chef/restaurants/{0}/characters/kitchen/{1}",
                        chefId: chefId,
                        objectName: "scene.object",
                        packageId: dishId);
                case SpecialDishLogoOwnerType.KitchenBackground:
                    // Kitchen background logo, under characters/kitchen_background.
                    return CombinePath(
                        format: "dynamic/features/chef/restaurants/{0}/characters/kitchen_background/{1}",
                        chefId: chefId,
                        objectName: "scene.object",
                        packageId: dishId);
                default:
                    throw new ArgumentOutOfRangeException(nameof(logoOwnerType), logoOwnerType, null);
            }
        }

        public string GetSpecialDishStampCardPopupPath(
            int chefId)
        {
            // The stamp card folder holds this scene plus the past, active, future and
            // congratulations items and the milestone rewards.
            return CombinePath(
                format: "dynamic/features/chef/restaurants/{0}/meta/special_dish_stamp_card",
                chefId: chefId,
                objectName: "scene.object");
        }

        public string GetPastSpecialDishViewPath(
            int chefId)
        {
            // Past special dish item.
            return CombinePath(
                format: "dynamic/features/chef/restaurants/{0}/meta/special_dish_stamp_card",
                chefId: chefId,
                objectName: "past_item.object");
        }

        public string GetActiveSpecialDishViewPath(
            int chefId)
        {
            // Active item, as "actual_item.object".
            return CombinePath(
                format: "dynamic/features/chef/restaurants/{0}/meta/special_dish_stamp_card",
                chefId: chefId,
                objectName: "actual_item.object");
        }

        public string GetFutureSpecialDishViewPath(
            int chefId)
        {
            // Future special dish item.
            return CombinePath(
                format: "dynamic/features/chef/restaurants/{0}/meta/special_dish_stamp_card",
                chefId: chefId,
                objectName: "future_item.object");
        }

        public string GetCongratulationsSpecialDishViewPath(
            int chefId)
        {
            // Congratulations item, as "congrats_popup_item.object".
            return CombinePath(
                format: "dynamic/features/chef/restaurants/{0}/meta/special_dish_stamp_card",
                chefId: chefId,
                objectName: "congrats_popup_item.object");
        }

        public string GetTradeOfferPopupPath(int chefId)
        {
            // Trade offer popup scene. This folder also holds the trade offer credit fly and
            // particles.
            return CombinePath(
                format: "dynamic/features/chef/restaurants/{0}/meta/popups/trade_offer_popup",
                chefId: chefId,
                objectName: "scene.object");
        }

        public string GetTradeOfferPantryConfirmationPopupPath(int chefId)
        {
            // Both trade offer confirmation popups come from the trade_offer_decline folder.
            return CombinePath(
                format: "dynamic/features/chef/restaurants/{0}/meta/popups/trade_offer_decline",
                chefId: chefId,
                objectName: "are_you_sure_pantry.object");
        }

        public string GetTradeOfferSendIngredientConfirmationPopupPath(int chefId)
        {
            // Send-ingredient confirmation, as "are_you_sure_ingr_popup.object".
            return CombinePath(
                format: "dynamic/features/chef/restaurants/{0}/meta/popups/trade_offer_decline",
                chefId: chefId,
                objectName: "are_you_sure_ingr_popup.object");
        }

        /// <summary>
        /// The milestone number becomes part of the file name. Example: milestoneId 3 gives
        /// "reward_3.object" in the stamp card bundle.
        /// </summary>
        public string GetSpecialDishMilestoneViewPath(
            int chefId,
            int milestoneId)
        {
            // No range check is made, so any int forms a name, for example milestoneId 0 gives
            // "reward_0.object".
            return CombinePath(
                format: "dynamic/features/chef/restaurants/{0}/meta/special_dish_stamp_card",
                chefId: chefId,
                objectName: $"reward_{milestoneId}.object");
        }

        public string GetPantryPassExpirationPopupPath(
            int chefId)
        {
            // Expiration popup, in the confirmation_pantry_pass folder.
            return CombinePath(
                format: "dynamic/features/chef/restaurants/{0}/meta/popups/confirmation_pantry_pass",
                chefId: chefId,
                objectName: "expiration.object");
        }

        public string GetGoldenPantryPantryPassViewPath(int chefId)
        {
            // Pantry pass tooltip item, from the golden pantry inventory folder.
            return CombinePath(
                format: "dynamic/features/chef/restaurants/{0}/meta/inventory_golden_pantry",
                chefId: chefId,
                objectName: "bp_tooltip_item.object");
        }

        /// <summary>
        /// Returns only the bundle folder, ending in "/". It matches the prefix of every collect
        /// popup path built from the same template.
        /// </summary>
        public string GetCollectIngredientsPopupBundleId(int chefId)
        {
            // For chefId 3 this returns ".../3/popups/collect_ingredients_from_chests/popup/", the
            // prefix of the popup scenes, config and shuffle popups.
            return CombineBundleId(
                format: "dynamic/features/chef/restaurants/{0}/popups/collect_ingredients_from_chests/popup",
                chefId: chefId);
        }

        /// <summary>
        /// Bundle folder for the collect popup ingredient templates. It is the prefix of the
        /// "scene" and "scene_shuffle" template paths.
        /// </summary>
        public string GetCollectPopupIngredientTemplateBundleId(int chefId)
        {
            // For chefId 3 this returns ".../3/templates/ingredient_collect_popup/".
            return CombineBundleId(
                format: "dynamic/features/chef/restaurants/{0}/templates/ingredient_collect_popup",
                chefId: chefId);
        }

        /// <summary>
        /// Bundle folder for the summary-with-shuffle template, which uses the same template as
        /// that ingredient template path.
        /// </summary>
        public string GetCollectPopupSummaryIngredientTemplateBundleId(int chefId)
        {
            // For chefId 3 this returns ".../3/templates/ingredient_collect_popup_summary/".
            return CombineBundleId(
                format: "dynamic/features/chef/restaurants/{0}/templates/ingredient_collect_popup_summary",
                chefId: chefId);
        }

        public string GetGardenConfigPath(int chefId)
        {
            // The garden config JSON sits next to the garden page and spot views.
            return CombinePath(
                format: "dynamic/features/chef/restaurants/{0}/meta/garden",
                chefId: chefId,
                objectName: "config.json");
        }

        public string GetFaceliftLobbyWidgetPath(int chefId)
        {
            // Lobby widget button, in facelift_fd_icon/chef_widget, a folder separate from
            // fd_icon.
            return CombinePath(
                format: "dynamic/features/chef/restaurants/{0}/facelift_fd_icon/chef_widget",
                chefId: chefId,
                objectName: "chef_btn.object");
        }

        /// <summary>
        /// All menu and kitchen-menu view paths live in one "meta/menu" bundle per restaurant and
        /// differ only by file name.
        /// </summary>
        private static string GetMenuScenePath(string scene, int chefId)
        {
            // The file name is the only part that varies, so adding a menu asset means adding a
            // getter that passes its name here.
            return CombinePath(
                format: "dynamic/features/chef/restaurants/{0}/meta/menu",
                chefId: chefId,
                objectName: scene);
        }

        /// <summary>
        /// Shared by the seed image and seed-on-spot getters. Only the file name differs between
        /// them. The size picks the folder, and seedId fills the {1} item folder.
        /// </summary>
        private static string GetSeedImagePath(int chefId, int seedId, ChefResourceSize chefResourceSize, string objectName)
        {
            // A size added here applies to both seed getters at once.
            switch (chefResourceSize)
            {
                case ChefResourceSize.Large:
                    // For chefId 2, seedId 8 and Large with "scene.object" this gives
                    // ".../2/seeds/large/8/scene.object".
                    return CombinePath(
                        format: "dynamic/features/chef/restaurants/{0}/seeds/large/{1}",
                        chefId: chefId,
                        objectName: objectName,
                        packageId: seedId);
                case ChefResourceSize.Medium:
                    // Medium seed folder, with seedId in {1}.
                    return CombinePath(
                        format: "dynamic/features/chef/restaurants/{0}/seeds/medium/{1}",
                        chefId: chefId,
                        objectName: objectName,
                        packageId: seedId);
                case ChefResourceSize.Small:
                    // Small seed folder, with seedId in {1}.
                    return CombinePath(
                        format: "dynamic/features/chef/restaurants/{0}/seeds/small/{1}",
                        chefId: chefId,
                        objectName: objectName,
                        packageId: seedId);
                default:
                    // Only the three declared sizes are mapped. Any other enum value, including a
                    // cast integer, throws.
                    throw new ArgumentOutOfRangeException(nameof(chefResourceSize));
            }
        }

        /// <summary>
        /// Main and Kitchen pages share this content. Restaurants numbered above 10 load from
        /// "meta/main", and restaurants numbered 10 or lower load from "meta/kitchen". Example:
        /// chefId 11 gives ".../11/meta/main/scene.object", and chefId 10 gives
        /// ".../10/meta/kitchen/scene.object".
        /// </summary>
        private static string GetMainPageContentPath(int chefId)
        {
            // The comparison is strict, so restaurant 10 itself still uses the kitchen folder.
            if (chefId > 10)
            {
                return CombinePath(
                    format: "dynamic/features/chef/restaurants/{0}/meta/main",
                    chefId: chefId,
                    objectName: "scene.object");
            }

            // Every chefId of 10 or lower lands here, including 0 and negative numbers.
            return CombinePath(
                format: "dynamic/features/chef/restaurants/{0}/meta/kitchen",
                chefId: chefId,
                objectName: "scene.object");
        }

        /// <summary>
        /// Turns a folder template into a bundle id that always ends with "/". Placeholder {0}
        /// takes the restaurant number and {1} the item number. A template without {1} ignores
        /// packageId, so only templates that have {1} need one. Example:
        /// "dynamic/features/chef/restaurants/{0}/meta/menu" with chefId 7 gives
        /// "dynamic/features/chef/restaurants/7/meta/menu/".
        /// </summary>
        private static string CombineBundleId(
            string format,
            int? chefId = null,
            int? packageId = null)
        {
            // The trailing "/" is what lets CombinePath append the object name directly. The
            // bundle-id getters return this same string, so a bundle id is always a prefix of the
            // object paths built from the same template.
            return string.Format(format, chefId, packageId) + "/";
        }

        /// <summary>
        /// Builds the full asset path as bundle id plus file name. Example: the garden template
        /// with chefId 3 and "config.json" gives
        /// "dynamic/features/chef/restaurants/3/meta/garden/config.json". With packageId 42 under
        /// an ingredient template it gives ".../3/ingredients/large/42/scene.object".
        /// </summary>
        private static string CombinePath(
            string format,
            string objectName,
            int? chefId = null,
            int? packageId = null)
        {
            // chefId and packageId pass on as nullable values. A missing value boxes to null,
            // which string.Format renders as empty, so a template with {0} but no chefId would get
            // an empty folder name. A placeholder beyond {1} makes string.Format throw
            // FormatException.
            var bundle = CombineBundleId(
                                format: format,
                                chefId: chefId,
                                packageId: packageId);

            // objectName is appended as is, so it must not start with "/" or the path would
            // contain a double slash.
            return bundle + objectName;
        }
    }
}
