/*
 * Declares a button component whose only member is a parameterless Clicked event.
 */
using System;

namespace BB.App.Facelift.UserInterface.Options.Views
{
    public interface IAboutButtonComponent
    {
        event Action Clicked;
    }
}
