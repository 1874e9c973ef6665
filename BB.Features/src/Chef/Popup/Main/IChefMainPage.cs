/*
 * Dish type enum plus the main page contract for moving to main or, asynchronously, to the
 * kitchen.
 */
using System.Threading.Tasks;

namespace BB.Features.Chef.Popup.Main
{
    internal enum ChefDishType
    {
        Regular,
        Special
    }
    
    internal interface IChefMainPage
    {
        void GoToMain();
        Task GoToKitchenAsync(ChefDishType dishType = ChefDishType.Regular);
    }
}
