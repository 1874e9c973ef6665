/*
 * A component that raises pick-now and pick-later events and displays the amount, tier id and
 * duration it is given.
 */
using System;

namespace BB.Features.Chef.Common.PantryPass
{
    public interface ICollectPantryPassComponent
    {
        event Action PickNowClicked;
        event Action PickLaterClicked;

        void SetAmount(int amount);
        void SetTier(int tierId);
        void SetDuration(TimeSpan duration);
    }
}
