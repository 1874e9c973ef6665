/*
 * Unlocked seed button view with show and hide animations and a plant tooltip.
 */
namespace BB.Features.Chef.Popup.Garden.SeedsMenu.Views
{
    internal interface IChefGardenSeedButtonUnlockedView
    {
        void PlayHideAnimation();

        void PlayShowAnimation();

        void ShowPlantTooltip();
    }
}
