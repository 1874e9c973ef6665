/*
 * Declares a promo timer that switches between hot-deal and extra-reward modes, takes a TimeSpan,
 * and can hide or empty itself.
 */
using System;

namespace BB.Features.Chef.Popup.Main.Menu.Main
{
    internal interface IChefMenuPromoTimerComponent
    {
        void ShowHotDeal();
        void ShowExtraDishReward();
        void SetTime(TimeSpan time);
        void Hide();
        void Empty();
    }
}
