/*
 * Inbox coupon row: sets uuid, message, greetings and percent text, and switches between expired,
 * in-store and activate states. It shows an expiration time or an in-store countdown, and Accepted
 * carries a string.
 */
using System;
using BB.Assets;
using ContentSystem.Scenes;

namespace BB.Features.GiftCenter.Coupons.Views {
    public interface IInboxCouponItemView : IContentView, IDisposableOwner {
        event Action<string> Accepted;
        void SetUuid(string couponUuid);
        void SetMessage(string message);
        void SetGreetings(string text);
        void SetExpiredState();
        void SetExpirationTime(DateTime expiredTime);
        void SetPercent(string percent);
        void SetupPercentStates(bool withUpTo);
        void SetInStoreState();
        void SetActivateState();
        void SetInStoreTimer(TimeSpan timeToDeactivate);
    }
}
