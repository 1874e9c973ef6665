/*
 * Multi-selection button bar. It raises select-all and done clicks, and can hide itself or only
 * the select-all button.
 */
namespace BB.Features.Chef.Popup.Garden.Field
{
    using System;

    internal interface IChefMultiSelectionButtonsComponent
    {
        event Action SelectAllButtonClicked;
        event Action DoneButtonClicked;

        void Show();

        void Hide();

        void HideSelectAllButton();
    }
}
