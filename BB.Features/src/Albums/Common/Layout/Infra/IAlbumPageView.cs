/*
 * Album page content view that also owns disposables; its Appeared and CloseClicked events can be
 * raised through the matching Raise methods.
 */
using System;
using BB.Assets;
using ContentSystem.Scenes;

namespace BB.Features.Albums.Common.Layout.Infra
{
    public interface IAlbumPageView : IContentView, IDisposableOwner
    {
        event Action Appeared;

        event Action CloseClicked;

        void RaiseAppeared();

        void RaiseCloseClicked();
    }
}
