/*
 * Builds reward content views: ingredient views from options, a size and a reward destination, and
 * two garden boost views that need only a size.
 */
using BB.Assets;
using BB.Features.Rewards;
using Monosyne;

namespace BB.Features.Chef.External.Rewards;

public interface IChefRewardViewFactory
{
    IContentView CreateIngredientView(ChefIngredientOptions chefIngredientOptions, Size size, RewardDestination rewardDestination);
    IContentView CreateGardenWateringMultiplierBoostView(Size size);
    IContentView CreateGardenAutoWateringBoostView(Size size);
}
