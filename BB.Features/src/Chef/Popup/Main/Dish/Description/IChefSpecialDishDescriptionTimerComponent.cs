/*
 * Declares a special-dish timer view that writes a TimeSpan as text, can switch to an expired
 * state and exposes an IFramePulse.
 */
using System;
using Monosyne;

namespace BB.Features.Chef.Popup.Main.Dish.Description
{
    internal interface IChefSpecialDishDescriptionTimerComponent
    {
        IFramePulse FramePulse { get; }

        void SetExpired();

        void UpdateTimerText(TimeSpan time);
    }
}
