/*
 * Builds the popup's data-view binding from the item and dish template paths and the average dish
 * count.
 */
using Monosyne.MVC;

namespace BB.Features.Chef.Popup.IngredientInfoPopup.Table
{
    internal interface IChefIngredientInfoPopupBindingFactory
    {
        IDataViewBinding Create(string scrollItemPath, string dishTemplatePath, int averageDishesCount);
    }
}
