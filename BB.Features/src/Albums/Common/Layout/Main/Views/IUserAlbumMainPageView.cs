/*
 * Main album page view that also exposes action bar, trophy and recomplete sub-views, and offers
 * both an immediate reset and an awaitable animated progress reset.
 */
using System.Threading.Tasks;
using BB.Features.Albums.Common.Layout.Common.Views;

namespace BB.Features.Albums.Common.Layout.Main.Views
{
    public interface IUserAlbumMainPageView : IAlbumMainPageView
    {
        IActionBarView ActionBar { get; }

        ITrophyView TrophyView { get; }

        IRecompleteView RecompleteView { get; }

        void Reset();

        Task ResetProgressAnimatedAsync();
    }
}
