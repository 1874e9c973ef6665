/*
 * Preloader button with a click event, plain show and hide, and an animated show.
 */
using System;

namespace BB.Features.Store.MainPopup.Views.Components
{
    internal interface IPreloaderButtonComponent
    {
        event Action ButtonClicked;
        void Show();
        void Hide();
        void ShowAnimated();
    }
}
