/*
 * Dishes table: Initialize takes a template path and the average dish count, and SetData supplies
 * the table model.
 */
namespace BB.Features.Chef.Popup.IngredientInfoPopup.Table
{
    internal interface IChefIngredientInfoDishesTableComponent
    {
        void Initialize(string path, int averageDishesCount);

        void SetData(ChefIngredientInfoPopupDishesTableModel dishesTableModel);
    }
}
