/*
 * User set page view for this album: it combines the album's set page view with a title setter
 * that takes a set view model.
 */
using BB.Features.Albums.Common.Layout.Set.Views;
using BB.Features.Albums.Common.Models;

namespace BB.Features.Albums.BlitzysTale.Layout.Set.Views
{
    public interface IBlitzysTaleUserSetPageView : IBlitzysTaleSetPageView, IAlbumSetPageView
    {
        void SetAlbumSetTitle(SetViewModel viewModel);
    }
}
