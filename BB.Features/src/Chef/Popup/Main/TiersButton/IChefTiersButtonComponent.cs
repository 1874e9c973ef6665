/*
 * Declares the tiers button. It raises Clicked, exposes an IFramePulse, sets the tier and current
 * points, and pauses or resumes the cyclic animation.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using Monosyne;

namespace BB.Features.Chef.Popup.Main.TiersButton
{
    internal interface IChefTiersButtonComponent
    {
        event Action Clicked;

        IFramePulse FramePulse { get; }

        void SetTier(int tierId);
        void PauseCyclicAnimation();
        void ResumeCyclicAnimation();
        
        /// <summary>
        /// Show and the start animation take a CancellationToken; the tier unlock and the light
        /// swipe do not.
        /// </summary>
        Task ShowAsync(CancellationToken token);
        Task AnimateStartAsync(CancellationToken token);
        Task UnlockTierAsync(int tierId);
        Task AnimateLightSwipeAsync(int order);
        
        /// <summary>
        /// Takes no arguments, while SetCurrentPoints takes an int.
        /// </summary>
        void SetupNameAndPointsAnimation();
        void SetCurrentPoints(int points);
    }
}
