/*
 * Declares one awaitable animation of a credits reward amount given as a long.
 */
using System.Threading.Tasks;

namespace BB.Features.Chef.Popup.Main.Dish
{
    internal interface IChefCreditsAnimationComponent
    {
        Task AnimateRewardTextAsync(long rewardAmount);
    }
}
