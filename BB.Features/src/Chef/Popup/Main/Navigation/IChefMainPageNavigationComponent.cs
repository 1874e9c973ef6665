/*
 * Declares two events raised for close and rules clicks.
 */
using System;

namespace BB.Features.Chef.Popup.Main.Navigation
{
    internal interface IChefMainPageNavigationComponent
    {
        event Action CloseClicked;
        event Action RulesClicked;
    }
}
