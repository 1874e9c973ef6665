/*
 * Receives per-row notifications, one method for each row action, and each call carries that row's
 * view model. The four methods match the four events of IChefHelpFriendsTableComponent one to one.
 */
using BB.Features.Chef.External.Bsn.HelpFriendsPopup.TableComponent.ViewModels;

namespace BB.Features.Chef.External.Bsn.HelpFriendsPopup.TableComponent
{
    internal interface IChefHelpFriendsTableItemViewObserver
    {
        void NotifyIngredientButtonClicked(ChefHelpFriendsTableItemViewModel viewModel);
        void NotifyHelpButtonClicked(ChefHelpFriendsTableItemViewModel viewModel);
        void NotifyDeclineButtonClicked(ChefHelpFriendsTableItemViewModel viewModel);
        void NotifyRequestExpired(ChefHelpFriendsTableItemViewModel viewModel);
    }
}
