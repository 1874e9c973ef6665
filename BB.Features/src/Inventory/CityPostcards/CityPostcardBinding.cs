/*
 * Registers a single binding that pairs CityPostcardViewModel data items with
 * CityPostcardTemplateView, on the scroll item cache passed to the base class.
 */
using BB.Features.Inventory.CityPostcards.Models;
using BB.Features.Inventory.CityPostcards.Views;
using BB.UI.ModelView;

namespace BB.Features.Inventory.CityPostcards
{
    public class CityPostcardBinding: DataViewBinding
    {
        public CityPostcardBinding(IScrollItemCache scrollItemCache) : base(scrollItemCache)
        {
            Bind<CityPostcardViewModel, CityPostcardTemplateView>();
        }
    }
}
