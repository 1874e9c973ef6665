/*
 * Extends the header animator with a badge destination node, synchronous calls for restaurant
 * completion and the badge banner, and an awaitable diner badge step.
 */
using System.Threading.Tasks;
using Monosyne.Scene.V3;

namespace BB.Features.Chef.Popup.Main.CookingFlow.Actors
{
    internal interface IChefRegularHeaderAnimator : IChefHeaderAnimator
    {
        ContainerNode BadgeDestinationNode { get; }

        void SetRestaurantJustCompleted();
        void ShowBadgeBanner();
        Task SetDinerBadgeAsync();
    }
}
