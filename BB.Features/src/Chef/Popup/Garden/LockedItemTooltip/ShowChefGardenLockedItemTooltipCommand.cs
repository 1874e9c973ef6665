/*
 * Shows the locked-item tooltip for either a locked garden spot or a locked seed button. Both
 * Execute overloads pass a show delegate and the required category to ExecuteInternal. That method
 * creates the tooltip in a child view context behind an invisible overlay and disposes both once
 * creation ends. Unless creation did not complete or the token was cancelled, it sets the message
 * and type and awaits the component's show call. Because ExecuteInternal is async void, Execute
 * returns before the tooltip appears.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using BB.Controllers;
using BB.Features.Chef.Domain.Models;
using BB.Features.Chef.Popup.Garden.Field;
using BB.Features.Chef.Popup.Garden.Models;
using BB.Features.Chef.Popup.Garden.SeedsMenu;
using BB.Features.Chef.Popup.Garden.SeedsMenu.Models;
using Core;

namespace BB.Features.Chef.Popup.Garden.LockedItemTooltip
{
    internal class ShowChefGardenLockedItemTooltipCommand : IShowChefGardenLockedItemTooltipCommand
    {
        private readonly IOverlayFactory _overlayFactory;
        private readonly IChefGardenSpotsViewFactory _spotsViewFactory;

        public ShowChefGardenLockedItemTooltipCommand(IOverlayFactory overlayFactory, IChefGardenSpotsViewFactory spotsViewFactory)
        {
            _overlayFactory = overlayFactory;
            _spotsViewFactory = spotsViewFactory;
        }

        public void Execute(IChefGardenComponent component, ChefGardenLockedSpot lockedSpot, IViewContext viewContext, CancellationToken token)
        {
            ExecuteInternal(tooltip => component.ShowSpotLockedTooltipAsync(tooltip, lockedSpot),
                lockedSpot.RequiredUnlockedCategory, viewContext, token);
        }

        public void Execute(IChefGardenSeedsMenuTableComponent seedsMenuComponent, ChefGardenSeedButtonLockedViewModel lockedSeedViewModel, IViewContext viewContext, CancellationToken token)
        {
            ExecuteInternal(tooltip => seedsMenuComponent.ShowSeedLockedTooltipAsync(tooltip, lockedSeedViewModel),
                lockedSeedViewModel.Seed.RequiredUnlockedCategory, viewContext, token);
        }

        /// <summary>
        /// The showFunc delegate decides where the tooltip is placed; the category decides its text
        /// and look.
        /// </summary>
        private async void ExecuteInternal(Func<IChefGardenLockedItemTooltip, Task> showFunc, CategoryModel category, IViewContext viewContext, CancellationToken token)
        {
            IOperationResult<IChefGardenLockedItemTooltip> tooltipContentViewOperation;
            // The child context and overlay are disposed as soon as creation finishes, before the
            // tooltip is shown.
            using (var childViewContext = viewContext.CreateChild())
            using (_overlayFactory.Show(childViewContext, OverlaySettings.InvisibleOverlay))
            {
                tooltipContentViewOperation = await _spotsViewFactory.CreateLockedItemTooltipAsync(childViewContext, token);
            }

            // Only a completed operation carries a tooltip to show; otherwise the method ends
            // silently.
            if (tooltipContentViewOperation.IsCompleted)
            {
                // The tooltip is disposed after showing ends, or on the early return.
                using (var tooltip = tooltipContentViewOperation.Result)
                {
                    // Cancellation is checked again after creation, so a tooltip created just as
                    // the token fired is disposed without being shown.
                    if (token.IsCancellationRequested)
                    {
                        return;
                    }

                    var catSet = category.CategorySet;

                    // If the category's set is unlocked, the message is the category name and the
                    // type is "category". Otherwise the set name is shown with the "set" look. For
                    // example, a locked set displays its own name.
                    tooltip.SetMessage(catSet.IsUnlocked ? category.Name : catSet.Name);
                    tooltip.SetType(catSet.IsUnlocked);

                    await showFunc(tooltip);
                }
            }
        }
    }
}
