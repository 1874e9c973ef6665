/*
 * One part of a partial internal set page view with a countdown; it adds a tab click event
 * carrying an int, a background animation and per-set completed tab marking.
 */
using System;
using BB.Features.Albums.Common.Layout.Set.Views;
using BB.Features.Albums.Common.Models;
using BB.Features.Utils;

namespace BB.Features.Albums.BlitzysTale.Layout.Set.Views
{
    internal partial interface IBlitzysTaleSetPageView : IAlbumSetPageView, ICountdownView
    {
        event Action<int> TabClicked;

        void AnimateBackground();

        void SetTabCompleted(SetViewModel viewModel, bool completed);
    }
}
