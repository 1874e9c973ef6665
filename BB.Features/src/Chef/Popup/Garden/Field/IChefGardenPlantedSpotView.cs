/*
 * Defines the view for a planted spot. Most members return an AbstractAction that the caller runs
 * or combines. Seed content is attached through AddSeedView, and one awaitable waits for watering
 * to finish.
 */
namespace BB.Features.Chef.Popup.Garden.Field
{
    using System.Threading.Tasks;
    using BB.Assets;
    using BB.Features.Chef.Popup.Garden.Models;
    using Monosyne.Actions;

    internal interface IChefGardenPlantedSpotView : IChefGardenSpotView<ChefGardenPlantedSpot>
    {
        void AddSeedView(IContentView view);

        AbstractAction GetAppearAction();

        /// <summary>
        /// statePrefix defaults to an empty string, so callers can pass only the target state.
        /// </summary>
        AbstractAction GetToStateAction(ChefGardenSpotState spotState, string statePrefix = "");

        AbstractAction GetDisappearAction();

        AbstractAction GetWaterAction(ChefGardenPlantedSpot spot);

        AbstractAction GetWaterToMaximumAmountAction();

        AbstractAction GetRemoveAction();

        Task WaitForWateringAnimationFinishedAsync();
    }
}
