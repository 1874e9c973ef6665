/*
 * Holiday set page that adds NextClicked and PreviousClicked events to the common set page.
 */
using System;
using BB.Features.Albums.Common.Layout.Set.Views;
using Monosyne;

namespace BB.Features.Albums.Holiday.Layout.Set.Views
{
    public interface IHolidayAlbumSetPageView : IAlbumSetPageView
    {
        event Action NextClicked;

        event Action PreviousClicked;
    }
}
