/*
 * Button contract raising click and hold-on start and stop events, which callers can enable or
 * disable.
 */
using System;

namespace BB.Features.Views.Components
{
    public interface IButtonComponent
    {
        event Action ButtonClicked;
        event Action HoldOnStarted;
        event Action HoldOnStopped;

        void EnableButton();
        void DisableButton();
    }
}
