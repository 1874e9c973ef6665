/*
 * A share popup with a Unit result. It takes a title, body and view, exposes the message and item
 * size, raises ShareClicked, and ShowLoading returns a disposable handle.
 */
using System;
using BB.Assets;
using BB.Controllers;
using Monosyne;
using Monosyne.Generic;

namespace BB.Features.ShareWithFriends.Views;

public interface IShareWithFriendsPopup : IContentViewWithResult<Unit>
{
    event Action ShareClicked;

    string Message { get; }

    Size ItemSize { get; }

    void SetData(string title, string body, IContentView view);

    IDisposable ShowLoading();
}
