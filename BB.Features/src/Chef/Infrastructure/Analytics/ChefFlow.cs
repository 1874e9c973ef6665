/*
 * Analytics flow names for collecting ingredients, cooking, completions and tier rewards; members
 * take implicit values from 0, so inserting one shifts every later value.
 */
namespace BB.Features.Chef.Infrastructure.Analytics;

public enum ChefFlow
{
    GettingIngredientsFromChestWithShuffle,
    GettingIngredientsFromChest,
    GettingIngredients,
    Cooking,
    CompletingCategory,
    CompletingRestaurant,
    CompletingCookOffChallenge,
    GettingMidTierReward,
    GettingProgressReward,
    UnlockingNextTier,
    UnlockingNextTierBenefits,
}
