/*
 * Navigation component that raises back and rules click events.
 */
namespace BB.Features.Chef.Popup.GoldenPantry.Navigation
{
    using System;

    internal interface IChefGoldenPantryNavigationComponent
    {
        event Action BackClicked;

        event Action RulesClicked;
    }
}
