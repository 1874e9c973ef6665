/*
 * Extends the hold-on button with a roll count given as text, an optional blink when it is set,
 * and a push arrow that can be shown or hidden.
 */
using BB.Features.Views.Components;

namespace BB.Features.Dice.Common.Views.Components
{
    internal interface IRollButtonComponent : IHoldOnButtonComponent
    {
        void SetRollsCount(string rollsCountString, bool withBlink);

        void ShowPushArrow();
        void HidePushArrow();
    }
}
