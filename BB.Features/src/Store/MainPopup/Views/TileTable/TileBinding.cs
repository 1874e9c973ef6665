/*
 * Maps both tile data shapes, plain view-model data and view-model-with-tile-view data, to
 * TileTemplateView in the binding built on the scroll item cache.
 */
using BB.UI.ModelView;
using BB.Features.Infra;
using BB.Features.Store.Tabs.Basis.Tiles;

namespace BB.Features.Store.MainPopup.Views.TileTable
{
    public class TileBinding : DataViewBinding
    {
        public TileBinding(IScrollItemCache scrollItemCache)
            : base(scrollItemCache)
        {
            Bind<ItemData<ViewModelBase>, TileTemplateView>();
            Bind<ItemViewData<ViewModelBase, ITileView>, TileTemplateView>();
        }
    }
}
