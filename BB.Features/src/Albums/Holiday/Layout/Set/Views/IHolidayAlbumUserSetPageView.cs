/*
 * Holiday set page that exposes an action bar and sets its title from a whole SetViewModel,
 * whereas the friend page takes a plain string.
 */
using BB.Features.Albums.Common.Layout.Common.Views;
using BB.Features.Albums.Common.Layout.Set.Views;
using BB.Features.Albums.Common.Models;

namespace BB.Features.Albums.Holiday.Layout.Set.Views
{
    public interface IHolidayAlbumUserSetPageView : IHolidayAlbumSetPageView
    {
        IActionBarView ActionBar { get; }

        void SetAlbumSetTitle(SetViewModel viewModel);
    }
}
