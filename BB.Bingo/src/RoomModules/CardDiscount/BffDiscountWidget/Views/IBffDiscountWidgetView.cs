/*
 * Discount widget with a countdown. It sets a percent string and an expiration, toggles an up-to
 * state, and can be activated, deactivated or hidden. It also exposes a frame pulse.
 */
using System;
using BB.Assets;
using BB.Features.Utils;
using Monosyne;

namespace BB.Bingo.RoomModules.CardDiscount.BffDiscountWidget.Views
{
    interface IBffDiscountWidgetView : IContentView, ICountdownView
    {
        IFramePulse FramePulse { get; }
        void SetPercent(string percent);
        void SetExpiration(DateTime expirationTime);
        void ChangeUpToState(bool isShow);
        void Activate();
        void Deactivate();
        void Hide();
    }
}
