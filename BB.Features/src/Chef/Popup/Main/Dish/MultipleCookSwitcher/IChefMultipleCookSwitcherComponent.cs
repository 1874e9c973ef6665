/*
 * Declares the disposable switcher view. It reports its new bool state through ValueChanged and
 * offers show, hide, reset and a tooltip.
 */
using System;

namespace BB.Features.Chef.Popup.Main.Dish.MultipleCookSwitcher
{
    internal interface IChefMultipleCookSwitcherComponent : IChefMultipleCookSwitcherAnimator, IDisposable
    {
        event Action<bool> ValueChanged;

        void Show();
        void Hide();
        void Reset();
        void ShowTooltip();
    }
}
