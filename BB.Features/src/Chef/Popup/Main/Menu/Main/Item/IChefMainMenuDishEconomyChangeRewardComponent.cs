/*
 * Credits reward component for a main-menu dish. SetData sets a static amount,
 * AnimateEconomyChangeAsync animates between two amounts under a config, and ToAnimationMode
 * switches it into animation mode.
 */
namespace BB.Features.Chef.Popup.Main.Menu.Main.Item
{
    using System.Threading;
    using System.Threading.Tasks;
    using BB.Features.Chef.Popup.Common.DisplayReward;

    internal interface IChefMainMenuDishEconomyChangeRewardComponent
    {
        void SetData(long creditsAmount);
        Task AnimateEconomyChangeAsync(long from, long to, EconomyChangeCreditsAnimationConfig config, CancellationToken token);
        void ToAnimationMode();
    }
}
