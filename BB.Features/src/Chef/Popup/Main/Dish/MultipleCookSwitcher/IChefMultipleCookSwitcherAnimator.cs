/*
 * A public contract with a single awaitable fade-out, which the internal switcher component
 * extends.
 */
using System.Threading.Tasks;

namespace BB.Features.Chef.Popup.Main.Dish.MultipleCookSwitcher
{
    public interface IChefMultipleCookSwitcherAnimator
    {
        Task FadeOutAsync();
    }
}
