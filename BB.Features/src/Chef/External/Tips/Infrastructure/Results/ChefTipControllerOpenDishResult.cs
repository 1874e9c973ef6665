/*
 * Chef tip controller outcome that carries both the chef id and the dish id for opening a dish.
 */
using BB.Controllers;

namespace BB.Features.Chef.External.Tips.Infrastructure.Results
{
    public class ChefTipControllerOpenDishResult : ChefTipControllerResultBase
    {
        public readonly int ChefId;
        public readonly int DishId;

        public ChefTipControllerOpenDishResult(int chefId, int dishId)
        {
            ChefId = chefId;
            DishId = dishId;
        }
    }
}
