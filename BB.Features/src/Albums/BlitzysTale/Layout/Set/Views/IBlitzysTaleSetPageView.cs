/*
 * Extends the common set page view with a progress bar tween and a tab animation for a
 * just-completed set.
 */
using BB.Features.Albums.Common.Layout.Set.Views;
using BB.Features.Albums.Common.Models;

namespace BB.Features.Albums.BlitzysTale.Layout.Set.Views
{
    internal partial interface IBlitzysTaleSetPageView : IAlbumSetPageView
    {
        void SetProgressAnimation(SetViewModel viewModel);
        void ShowJustCompletedAnimation(SetViewModel viewModel);
    }
}
