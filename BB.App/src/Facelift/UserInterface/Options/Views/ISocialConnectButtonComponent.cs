/*
 * Declares a social connect button with just a parameterless Clicked event.
 */
using System;

namespace BB.App.Facelift.UserInterface.Options.Views
{
    public interface ISocialConnectButtonComponent
    {
        event Action Clicked;
    }
}
