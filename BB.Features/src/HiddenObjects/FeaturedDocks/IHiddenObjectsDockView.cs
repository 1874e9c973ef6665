/*
 * Dock content view set into a state by calls: expired, expiring at a time, a counter with a
 * balance, level availability, or reset.
 */
namespace BB.Features.HiddenObjects.FeaturedDocks
{
    using System;
    using BB.Assets;
    using ContentSystem.Scenes;

    internal interface IHiddenObjectsDockView : IContentView, IDisposableOwner
    {
        void AsExpired();

        void AsExpiredIn(DateTime time);

        void AsNewCounter(int balance);

        void SetLevelAvailability(bool isShown);

        void Reset();
    }
}
