/*
 * Dish area animator contract for the cooking flow. It offers awaitable steps for cooking start
 * and end, checkmarks, hiding, background fades, the make button and secret category unlock, plus
 * a canvas node for fly animations.
 */
using System.Threading;
using System.Threading.Tasks;
using Monosyne.Scene.V3;

namespace BB.Features.Chef.Popup.Main.CookingFlow.Actors
{
    internal interface IChefDishCookingFlowAnimator
    {
        public ContainerNode FlyAnimationsCanvas { get; }

        public Task AnimateCookingStartAsync();
        public Task AnimateCookingEndAsync();
        public Task AnimateCookingEndAfterFlyingProgressAsync();
        public Task AnimateLastMenuDishCookingCheckmarkAsync();
        public Task AnimateSpecialDishCookingCheckmarkAsync();
        public Task AnimateLastDishCookingHideAsync();
        /// <summary>
        /// The only step here that takes a cancellation token. It flies progress toward the given
        /// destination node.
        /// </summary>
        public Task PlayFlyProgressAnimationAsync(ContainerNode toNode, CancellationToken token);
        public Task BackgroundFadeInAsync();
        public Task BackgroundFadeOutAsync();

        /// <summary>
        /// ShowDefault is the only synchronous member. Every other method returns a task.
        /// </summary>
        public void ShowDefault();
        public Task HideMakeButtonAsync();
        public Task UnlockSecretCategoryAsync();
    }
}
