/*
 * Declares one awaitable animation of a tier-points reward amount given as a long.
 */
using System.Threading.Tasks;

namespace BB.Features.Chef.Popup.Main.Dish
{
    internal interface IChefTierPointsAnimationComponent
    {
        Task AnimateRewardTextAsync(long rewardAmount);
    }
}
