/*
 * User set page view; adds only setting the title from a set.
 */
using BB.Features.Albums.Common.Models;

namespace BB.Features.Albums.BlitzysTale.Layout.Set.Views
{
    internal interface IBlitzysTaleUserSetPageView : IBlitzysTaleSetPageView
    {
        void SetAlbumSetTitle(SetViewModel viewModel);
    }
}
