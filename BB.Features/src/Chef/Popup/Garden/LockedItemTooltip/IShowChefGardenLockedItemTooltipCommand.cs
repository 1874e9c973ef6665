/*
 * Command with two overloads that show the locked item tooltip. One is for a locked spot on the
 * garden field, the other for a locked seed button in the seeds menu. Both take a view context and
 * a token but return void, so callers cannot await the tooltip.
 */
namespace BB.Features.Chef.Popup.Garden.LockedItemTooltip
{
    using System.Threading;
    using BB.Controllers;
    using BB.Features.Chef.Popup.Garden.Field;
    using BB.Features.Chef.Popup.Garden.Models;
    using BB.Features.Chef.Popup.Garden.SeedsMenu;
    using BB.Features.Chef.Popup.Garden.SeedsMenu.Models;

    internal interface IShowChefGardenLockedItemTooltipCommand
    {
        void Execute(IChefGardenComponent component, ChefGardenLockedSpot lockedSpot, IViewContext viewContext, CancellationToken token);

        void Execute(IChefGardenSeedsMenuTableComponent seedsMenuComponent, ChefGardenSeedButtonLockedViewModel lockedSeedViewModel, IViewContext viewContext, CancellationToken token);
    }
}
