/*
 * Public events for close, back and special dishes popup clicks on the kitchen page.
 */
using System;

namespace BB.Features.Chef.Popup.Kitchen.Navigation
{
    public interface IChefKitchenPageNavigationComponent
    {
        event Action CloseClicked;
        event Action BackClicked;
        event Action SpecialDishesPopupClicked;
    }
}
