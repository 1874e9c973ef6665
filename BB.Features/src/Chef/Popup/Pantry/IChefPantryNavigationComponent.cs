/*
 * Pantry navigation exposes only a back-click notification for its owner to handle.
 */
using System;

namespace BB.Features.Chef.Popup.Pantry
{
    internal interface IChefPantryNavigationComponent
    {
        event Action BackClicked;
    }
}
