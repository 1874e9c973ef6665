/*
 * The in-round daub-o-meter view: a progress view with a promo timer that reports clicks, shows or
 * hides with animation and plays target animations for a multiplier.
 */
using BB.Bingo.Room.Common.Promo;
using System;
using System.Threading.Tasks;

namespace BB.Bingo.RoomModules.DaubOMeter.FeatureBar.Views
{
    interface IDaubOMeterProgressRoundView : IDaubOMeterProgressView, IPromoTimerView
    {
        event Action Clicked;

        Task ShowAnimatedAsync(int progress);
        Task HideAnimatedAsync();
        
        Task PlayTargetAnimationAsync(int multiplier);
        /// <summary>
        /// minimized is optional and defaults to false.
        /// </summary>
        Task PlaySuperSymbolTargetAnimationAsync(int multiplier, bool minimized = false);
    }
}
