using BB.Assets;
using BB.Bingo.RoomModules.CatchAndFire.ScrollableMap.Models;
using BB.UI.ModelView;
using Monosyne.MVC;

namespace BB.Bingo.RoomModules.CatchAndFire.ScrollableMap.Views
{
    /// <summary>
    /// One section of the scrollable map, made by the views factory as a scroll item.
    /// </summary>
    internal interface ICatchAndFireScrollableMapSectionView : IContentView, IScrollItem, IDataView<CatchAndFireScrollableMapSectionViewModel>
    {
    }
}
