using BB.Assets;
using BB.UI.ModelView;
using BB.Features.Infra;
using BB.Features.Store.Tabs.Basis.Tiles;

namespace BB.Features.Store.MainPopup.Views
{
    /// <summary>
    /// Table cell that takes either tile data kind.
    /// </summary>
    internal interface ITileTemplateView
        : IContentView,
        IDataView<ItemData<ViewModelBase>>,
        IDataView<ItemViewData<ViewModelBase, ITileView>>
    {
    }
}
