/*
 * Garden boost button that raises Clicked, shows a remaining time and switches between active and
 * inactive modes.
 */
using System;

namespace BB.Features.Chef.Popup.Garden.Boosts
{
    internal interface IChefGardenBoostButtonComponent
    {
        event Action Clicked;
        void SetTimerText(TimeSpan timeSpan);
        void ToActiveMode();
        void ToInactiveMode();
    }
}
