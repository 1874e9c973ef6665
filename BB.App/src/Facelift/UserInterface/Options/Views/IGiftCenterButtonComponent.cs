/*
 * Declares a gift center button exposing only a parameterless Clicked event.
 */
using System;

namespace BB.App.Facelift.UserInterface.Options.Views
{
    public interface IGiftCenterButtonComponent
    {
        event Action Clicked;
    }
}
