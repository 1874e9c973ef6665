/*
 * Binds CityCollectionItemViewModel data to CityCollectionItemTemplateView, and creates each
 * template view through the UI factory when the binding needs one.
 */
using BB.Assets; using BB.Features.Passport.Popups.Inventory.CityCollectionItems.Models;
using BB.Features.Passport.Popups.Inventory.CityCollectionItems.Views;
using BB.UI.ModelView;

namespace BB.Features.Passport.Popups.Inventory.CityCollectionItems
{
    public class CityColletionItemBinding : DataViewBindingEx
    {
        public CityColletionItemBinding(IUiFactory uiFactory)
        {
            Bind<CityCollectionItemViewModel, CityCollectionItemTemplateView>();
            RegisterViewFactory(() => uiFactory.Create<CityCollectionItemTemplateView>(true));
        }
    }
}
