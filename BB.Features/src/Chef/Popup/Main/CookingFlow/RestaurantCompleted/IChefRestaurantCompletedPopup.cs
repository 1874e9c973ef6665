/*
 * Restaurant completed popup that extends the completion popup with a stars effect and a view
 * model. It also handles the badge: set or remove a badge view, move it to a target node over a
 * float duration, and await the popup being hidden.
 */
using System.Threading.Tasks;
using BB.Assets;
using Monosyne.Scene.V3;
using BB.Features.Chef.Popup.Main.CookingFlow.Common;

namespace BB.Features.Chef.Popup.Main.CookingFlow.RestaurantCompleted
{
    internal interface IChefRestaurantCompletedPopup : IChefCompletionPopup
    {
        void ShowStarsEffect();

        void SetModel(RestaurantCompletedViewModel model);

        void SetBadge(IContentView badgeView);

        void RemoveBadge();

        Task MoveBadgeAsync(AbstractNode target, float duration);

        Task WaitForPopupHiddenAsync();
    }
}
