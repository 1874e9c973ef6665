/*
 * Main album page view that combines the page, view-only, countdown and round-indication
 * contracts. It raises SetClicked with the chosen set's view model and raises ViewOnlyModeStarted.
 * It offers header variants for normal, completed and view-only states, plus a completed badge and
 * a completed animation. Progress, set data and set-unlocked updates each take an AppearanceEffect
 * that chooses how the change appears.
 */
using System;
using BB.Assets;
using BB.Features.Albums.Common.Layout.Common.Views;
using BB.Features.Albums.Common.Layout.Infra;
using BB.Features.Albums.Common.Models;
using BB.Features.Albums.Common.Stickers;
using BB.Features.Utils;
using BB.Features.Views;

namespace BB.Features.Albums.Common.Layout.Main.Views
{
    public interface IAlbumMainPageView : IAlbumPageView, IViewOnlyView, ICountdownView, IRecompleteIndicationView
    {
        event Action<SetViewModel> SetClicked;

        event Action ViewOnlyModeStarted;

        void SetHeader(long amount);

        void SetCompletedHeader();

        void SetViewOnlyHeader(long amount);

        void ShowCompletedBadge();

        void ShowCompletedAnimation();

        void SetAlbumProgress(double progress, AppearanceEffect effect);

        void ShowSetUnlockedAnimation(
            SetViewModel set,
            AppearanceEffect effect);

        void SetSetData(SetViewModel set, AppearanceEffect effect);
    }
}
