/*
 * Declares a panel animator with awaitable show, animate and hide steps, and a synchronous setter
 * for the int cook amount.
 */
using System.Threading.Tasks;

namespace BB.Features.Chef.Popup.Main.Dish.MultipleCookSwitcher
{
    internal interface IChefMultipleCookingAnimator
    {
        Task ShowMultipleCookPanelAsync();
        Task AnimateMultipleCookPanelAsync();
        Task HideMultipleCookPanelAsync();
        void SetData(int cookAmount);
    }
}
