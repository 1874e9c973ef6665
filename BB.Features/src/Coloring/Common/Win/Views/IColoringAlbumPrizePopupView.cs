/*
 * Album prize popup that yields a Unit result, shows the album rewards and reports whether sharing
 * is checked; SetShareVisibility shows or hides that option.
 */
using BB.Assets;
using BB.Features.Views.Components;
using Monosyne;

namespace BB.Features.Coloring.Common.Win.Views
{
    internal interface IColoringAlbumPrizePopupView : IContentViewWithResult<Unit>
    {
        bool IsShareChecked { get; }
        IRewardsComponent AlbumRewardsComponent { get;  }
        void SetShareVisibility(bool isVisible);
    }
}
