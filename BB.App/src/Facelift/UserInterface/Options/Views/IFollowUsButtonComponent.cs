/*
 * Declares a follow-us button exposing just a parameterless Clicked event.
 */
using System;

namespace BB.App.Facelift.UserInterface.Options.Views
{
    public interface IFollowUsButtonComponent
    {
        event Action Clicked;
    }
}
