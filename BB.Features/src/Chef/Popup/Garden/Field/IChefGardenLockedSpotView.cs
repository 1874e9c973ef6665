/*
 * Defines the view for a locked garden spot. It is a spot view bound to ChefGardenLockedSpot, with
 * two asynchronous operations added.
 */
namespace BB.Features.Chef.Popup.Garden.Field
{
    using System.Threading.Tasks;
    using BB.Assets;
    using BB.Features.Chef.Popup.Garden.LockedItemTooltip;
    using BB.Features.Chef.Popup.Garden.Models;

    internal interface IChefGardenLockedSpotView : IChefGardenSpotView<ChefGardenLockedSpot>
    {
        Task ShowTooltipAsync(IChefGardenLockedItemTooltip tooltip);

        Task UnlockAsync();
    }
}
