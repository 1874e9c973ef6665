/*
 * Disposable sync button that shows a friends-to-sync count against a display limit and sets a
 * timer from an expiration date and flip time.
 */
using System;
using Monosyne.Scene.V3;

namespace BB.App.Panels.Side.Friends.FriendsCenter.Views
{
    interface IFriendsCenterSyncButtonComponent : IDisposable
    {
        void SetFriendsToSync(int amount, int friendsDisplayLimit);

        void SetupTimer(DateTime expirationDate, int timeToFlip);
    }
}
