/*
 * Declares a slots arena button exposing only a parameterless Clicked event.
 */
using System;

namespace BB.App.Facelift.UserInterface.Options.Views
{
    public interface ISlotsArenaButtonComponent
    {
        event Action Clicked;
    }
}
