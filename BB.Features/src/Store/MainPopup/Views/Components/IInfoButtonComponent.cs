/*
 * Info button component of the store popup, with show, hide and a click event.
 */
using System;

namespace BB.Features.Store.MainPopup.Views.Components
{
    internal interface IInfoButtonComponent
    {
        event Action ButtonClicked;
        void Show();
        void Hide();
    }
}
