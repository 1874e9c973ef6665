/*
 * Shows ingredient info from a popup item view model.
 */
namespace BB.Features.Chef.Popup.IngredientInfoPopup.Table
{
    internal interface IChefIngredientInfoComponent
    {
        void SetData(ChefIngredientInfoPopupItemViewModel model);
    }
}
