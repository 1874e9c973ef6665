/*
 * Disposable seeds menu table. Initialize takes template paths for locked and unlocked buttons,
 * and UpdateTableDataModel passes the button view models. The other members show or hide the menu,
 * show a single button, and scroll to a button by view index or to the shown button.
 */
namespace BB.Features.Chef.Popup.Garden.SeedsMenu
{
    using System;
    using System.Collections.Generic;
    using System.Threading.Tasks;
    using BB.Features.Chef.Popup.Garden.LockedItemTooltip;
    using BB.Features.Chef.Popup.Garden.SeedsMenu.Models;

    internal interface IChefGardenSeedsMenuTableComponent : IDisposable
    {
        event Action CloseClicked;

        void ShowButton(ChefGardenSeedButtonUnlockedViewModel viewModel);

        void Initialize(string lockedPath, string unlockedPath);

        void UpdateTableDataModel(IReadOnlyList<ChefGardenSeedButtonViewModelBase> viewModels);

        Task HideAsync();

        bool ShowMenu();

        void ScrollToButton(int viewIndex);

        void ScrollToShownButton();

        /// <summary>
        /// Shows a locked item tooltip for a locked seed button's view model. The seed overload of
        /// the locked tooltip command receives this component type.
        /// </summary>
        Task ShowSeedLockedTooltipAsync(IChefGardenLockedItemTooltip tooltip, ChefGardenSeedButtonLockedViewModel viewModel);
    }
}
