/*
 * Builds the kitchen menu's table model from the session's current category, with one row per dish
 * in a single column. Each row is a view model chosen by the dish's category and type, carrying
 * its small image path and whether it is the session's current dish.
 */
using BB.Features.Chef.Common;
using BB.Features.Chef.Domain.Models;
using BB.Features.Chef.Domain.Sessions;
using BB.Features.Chef.Infrastructure;
using BB.Features.Chef.Popup.Common;
using BB.Features.Chef.Popup.Common.Menu.Item;
using BB.Features.Chef.Popup.Main.Menu.Kitchen.Item;
using BB.Features.Chef.Popup.Main.Menu.Main;
using BB.Features.Infra;
using BB.Utils;
using Monosyne.MVC;

namespace BB.Features.Chef.Popup.Main.Menu.Kitchen
{
    internal class ChefKitchenMenuTableDataModelFactory : IChefKitchenMenuTableDataModelFactory
    {
        private readonly ChefSession _chefSession;
        private readonly IChefResourcesPathResolver _chefResourcesPathResolver;

        public ChefKitchenMenuTableDataModelFactory(
            ChefSession chefSession,
            IChefResourcesPathResolver chefResourcesPathResolver
        )
        {
            _chefSession = chefSession;
            _chefResourcesPathResolver = chefResourcesPathResolver;
        }

        public AbstractTableModel Create()
        {
            // The array is sized to the category's dish count and filled by index, so row order
            // follows the category's dish order; an empty category gives a zero-row table.
            ChefMenuDishViewModel[] dishes = new ChefMenuDishViewModel[_chefSession.CurrentCategory.Dishes.Count];
            _chefSession.CurrentCategory.Dishes.ForEach((dish, index) => dishes[index] = CreateDish(dish, index));
            return new TableModel<ChefMenuDishViewModel>(dishes.Length, 1, dishes);
        }

        private ChefMenuDishViewModel CreateDish(DishModel dishModel, int index)
        {
            ChefMenuDishViewModel vm;
            // The secret check comes first, so a featured dish in a secret category gets the
            // secret view model.
            if (dishModel.Category.IsSecret)
            {
                vm = new ChefKitchenMenuDishSecretViewModel(dishModel, index);
            }
            else if (dishModel.Type == DishType.Featured)
            {
                vm = new ChefKitchenMenuDishFeaturedViewModel(dishModel, index);
            }
            else
            {
                vm = new ChefKitchenMenuDishViewModel(dishModel, index);
            }

            vm.ImagePath =
                _chefResourcesPathResolver.GetDishImagePath(_chefSession.Id, dishModel.Id, ChefResourceSize.Small);
            // With no current dish the null-conditional gives null, which matches no id, so no row
            // is selected.
            vm.Selected = _chefSession.CurrentDish?.Id == dishModel.Id;

            return vm;
        }
    }
}
