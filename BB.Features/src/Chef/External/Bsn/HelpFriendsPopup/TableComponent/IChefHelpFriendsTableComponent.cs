/*
 * Disposable table of help request rows: Initialize takes a path, and UpdateTableDataModel
 * supplies the row view models. Its four events carry a row's view model and mirror both the four
 * events of IChefHelpFriendsPopup and the four methods of IChefHelpFriendsTableItemViewObserver.
 */
using System;
using System.Collections.Generic;
using BB.Features.Chef.External.Bsn.HelpFriendsPopup.TableComponent.ViewModels;

namespace BB.Features.Chef.External.Bsn.HelpFriendsPopup.TableComponent
{
    internal interface IChefHelpFriendsTableComponent : IDisposable
    {
        event Action<ChefHelpFriendsTableItemViewModel> IngredientButtonClicked;
        event Action<ChefHelpFriendsTableItemViewModel> HelpButtonClicked;
        event Action<ChefHelpFriendsTableItemViewModel> DeclineButtonClicked;
        event Action<ChefHelpFriendsTableItemViewModel> RequestExpired;

        void Initialize(string path);
        void UpdateTableDataModel(IReadOnlyList<ChefHelpFriendsTableItemViewModel> viewModels);
    }
}
