using BB.Assets;
using BB.Bingo.RoomModules.Bee.ScrollableMap.Models;
using BB.UI.ModelView;
using Monosyne.MVC;

namespace BB.Bingo.RoomModules.Bee.ScrollableMap.Views
{
    /// <summary>
    /// One section of the bee's scrollable map, as the map's table creates and binds it.
    /// </summary>
    internal interface IBeeScrollableMapSectionView : IContentView, IScrollItem, IDataView<BeeScrollableMapSectionViewModel>
    {
    }
}
