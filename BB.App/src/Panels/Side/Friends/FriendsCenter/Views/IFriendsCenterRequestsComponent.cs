/*
 * Friend requests area of the friends center, built on the requests table component and
 * disposable; it shows or hides the page, its button and a BB icon, and reports button clicks.
 */
using System;
using BB.Features.Bsn.Shared.Views;
using Monosyne.Scene.V3;

namespace BB.App.Panels.Side.Friends.FriendsCenter.Views
{
    public interface IFriendsCenterRequestsComponent : IFriendsCenterRequestsTableComponent, IDisposable
    {
        event Action RequestsButtonClicked;

        ContainerNode ContentBounds { get; }

        bool RequestsPageActive { get; }

        void Show();

        void Hide();

        void ShowButton();

        void HideButton();

        void HideWithButton();

        void ShowBbIcon();

        void HideBbIcon();
    }
}
