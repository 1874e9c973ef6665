/*
 * Watches inbox gift rows for expiry, from a zero time or from a featured system feature, and
 * raises GiftExpired with the view. It is also disposable.
 */
using System;
using System.Threading;
using BB.Features.FeaturedSystem.Features.Model;
using BB.Features.GiftCenter.Views;

namespace BB.Features.GiftCenter.InboxGifts {
    public interface IGiftManualExpirationService : IDisposable {
        event Action<IInboxGiftItemView> GiftExpired;
        void WatchGiftExpiration(IInboxGiftItemView view, DateTime zeroTime, CancellationToken token);
        void WatchFeatureExpiration(IInboxGiftItemView view, FeatureModel feature);
    }
}
