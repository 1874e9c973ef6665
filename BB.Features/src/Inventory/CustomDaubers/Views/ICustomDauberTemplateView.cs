using BB.Assets;
using BB.Features.Inventory.CustomDaubers.Models;
using BB.UI.ModelView;
using Monosyne.MVC;

namespace BB.Features.Inventory.CustomDaubers.Views
{
    /// <summary>
    /// A cell of the inventory's dauber list, bound to one dauber.
    /// </summary>
    public interface ICustomDauberTemplateView : IContentView, IDataView<CustomDauberViewModel>, IScrollItem
    {
    }
}
