using BB.Assets;
using BB.Features.Chef.Popup.IngredientInfoPopup.Table;
using BB.UI.ModelView;

namespace BB.Features.Chef.Popup.IngredientInfoPopup
{
    /// <summary>
    /// One dish cell of the ingredient info popup's scroll table.
    /// </summary>
    internal interface IChefDishIngredientInfoPopupView : IContentView, IDataView<ChefDishIngredientInfoPopupViewModel>
    {
    }
}
