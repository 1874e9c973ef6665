/*
 * Stamp card header that switches between banner-and-timer, timer, banner and expired modes and
 * takes its timer text from a TimeSpan.
 */
using System;

namespace BB.Features.Chef.Popup.SpecialDishStampCard.Header
{
    internal interface IChefSpecialDishHeaderComponent
    {
        void SetBannerAndTimerMode();

        void SetTimerMode();

        void SetBannerMode();

        void SetExpiredMode();

        void SetTimerText(TimeSpan timespan);
    }
}
