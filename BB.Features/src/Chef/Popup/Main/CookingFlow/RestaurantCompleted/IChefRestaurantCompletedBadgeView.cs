/*
 * Restaurant completed badge view. It exposes a flying-state duration, a synchronous trigger for
 * its fly animation, and an awaitable signal for the start of flight.
 */
using BB.Assets;
using ContentSystem.Scenes;
using System.Threading.Tasks;

namespace BB.Features.Chef.Popup.Main.CookingFlow.RestaurantCompleted
{
    public interface IChefRestaurantCompletedBadgeView : IContentView, IDisposableOwner
    {
        float FlyingStateDuration { get; }

        void ShowFlyAnimation();

        Task WaitForStartFlyingAsync();
    }
}
