/*
 * Behaviour strategy for the Standard type. It has no overlay and no resources to load, so setup,
 * teardown and preload do nothing, and opening a store tab only starts the tab animation.
 */
using System.Threading;
using System.Threading.Tasks;
using BB.Features.Store.Models;
using BB.Features.Store.MainPopup.Views;
using BB.Features.UiActions.Models;

namespace BB.Features.Store.MainPopup.BehaviourStrategies
{
    internal class StandardStorePopupBehaviourStrategy : IStorePopupBehaviourStrategy
    {
        public bool IsEligible(StorePopupBehaviourStrategyType type)
        {
            return type == StorePopupBehaviourStrategyType.Standard;
        }

        public void Initialize(StorePopupBehaviourStrategyModel storePopupBehaviourStrategyModel)
        {
        }

        public void DeInitialize()
        {
        }

        /// <summary>
        /// Returns before the tab animation finishes, because PlayTabAnimation is not awaited.
        /// </summary>
        public void PlayAnimations(IStorePopupView popupView, UiActionModel actionModel, StoreTab tab, string storeContext, CancellationToken token)
        {
            // Execute PlayTabAnimation() as it's an async void function
            PlayTabAnimation(popupView, actionModel, storeContext, token);
        }

        public Task PreloadResourceAsync(CancellationToken token)
        {
            // Already completed, so callers awaiting the preload continue at once.
            return Task.CompletedTask;
        }

        private static async void PlayTabAnimation(IStorePopupView popupView, UiActionModel actionModel, string storeContext, CancellationToken token)
        {
            await popupView.TabView.TabAnimator.PlayAnimationAsync(actionModel, storeContext, token);
        }
    }
}
