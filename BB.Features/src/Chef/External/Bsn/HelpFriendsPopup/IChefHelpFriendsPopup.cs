/*
 * Cancellable popup with a Unit result that lists ingredient requests. Setup takes a template
 * resource path and the first requests view model, and Update passes in a newer one. Row events
 * report ingredient, help and decline clicks and expired requests, and a separate event signals
 * that the gifting limitations timer has expired.
 */
using System;
using BB.Assets;
using BB.Controllers;
using BB.Features.Chef.External.Bsn.HelpFriendsPopup.TableComponent.ViewModels;
using Monosyne;

namespace BB.Features.Chef.External.Bsn.HelpFriendsPopup
{
    internal interface IChefHelpFriendsPopup : IContentViewWithResult<Unit>, ICancallable
    {
        event Action GiftingLimitationsTimerExpired;
        event Action<ChefHelpFriendsTableItemViewModel> IngredientButtonClicked;
        event Action<ChefHelpFriendsTableItemViewModel> HelpButtonClicked;
        event Action<ChefHelpFriendsTableItemViewModel> DeclineButtonClicked;
        event Action<ChefHelpFriendsTableItemViewModel> RequestExpired;

        void Setup(
            string templateResourcePath,
            ChefIngredientRequestsViewModel requestsViewModel);

        void Update(ChefIngredientRequestsViewModel requestsViewModel);
    }
}
