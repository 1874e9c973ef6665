/*
 * Declares a settings button whose only member is a parameterless Clicked event.
 */
using System;

namespace BB.App.Facelift.UserInterface.Options.Views
{
    public interface ISettingsButtonComponent
    {
        event Action Clicked;
    }
}
