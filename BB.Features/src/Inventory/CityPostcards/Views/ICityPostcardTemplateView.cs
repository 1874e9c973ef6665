using BB.Assets;
using BB.Features.Inventory.CityPostcards.Models;
using BB.UI.ModelView;
using Monosyne.MVC;

namespace BB.Features.Inventory.CityPostcards.Views
{
    /// <summary>
    /// A cell of the inventory's city postcard list, bound to one postcard.
    /// </summary>
    public interface ICityPostcardTemplateView : IContentView, IDataView<CityPostcardViewModel>, IScrollItem
    {
    }
}
