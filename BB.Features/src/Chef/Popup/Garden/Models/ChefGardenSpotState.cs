/*
 * Growth states of a planted spot. They are passed to GetToStateAction on planted spot views.
 */
namespace BB.Features.Chef.Popup.Garden.Models
{
    using BB.Features.Chef.Domain.Models;
    using BB.Features.Chef.Popup.Garden.SeedsMenu.Models;
    using Monosyne.MVC;

    internal enum ChefGardenSpotState
    {
        Planted,
        Sprouted,
        Grown,
    }
}
