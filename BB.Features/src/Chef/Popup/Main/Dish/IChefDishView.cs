/*
 * Declares a dish content view that owns disposables. It has a synchronous switch to the cooking
 * state and awaitable start and end cooking animations.
 */
using System.Threading.Tasks;
using BB.Assets;
using ContentSystem.Scenes;

namespace BB.Features.Chef.Popup.Main.Dish
{
    internal interface IChefDishView : IContentView, IDisposableOwner
    {
        void ToCookingState();
        Task AnimateStartCookingAsync();
        Task AnimateEndCookingAsync();
    }
}
