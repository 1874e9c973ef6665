/*
 * Switches to the kitchen, regular by default, or back to main asynchronously.
 */
using System.Threading.Tasks;
using BB.Features.Chef.Popup.Main;

namespace BB.Features.Chef.Popup.Kitchen
{
    internal interface IChefKitchenPage
    {
        void GoToKitchen(ChefDishType dishType = ChefDishType.Regular);
        Task GoToMainAsync();
    }
}
