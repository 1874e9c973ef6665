/*
 * Behaviour strategy for the store popup. IsEligible reports whether it serves a
 * StorePopupBehaviourStrategyType, the same type the provider's GetStrategy receives. It is
 * initialized with a model, paired with DeInitialize, and can preload resources asynchronously.
 * PlayAnimations returns void even though it takes a token.
 */
using BB.Features.Store.MainPopup.Views;
using BB.Features.Store.Models;
using BB.Features.UiActions.Models;
using System.Threading;
using System.Threading.Tasks;

namespace BB.Features.Store.MainPopup.BehaviourStrategies
{
    internal interface IStorePopupBehaviourStrategy
    {
        bool IsEligible(StorePopupBehaviourStrategyType type);
        
        void Initialize(StorePopupBehaviourStrategyModel storePopupBehaviourStrategyModel);
        void DeInitialize();
        
        void PlayAnimations(IStorePopupView popupView, UiActionModel actionModel, StoreTab tab, string storeContext, CancellationToken token);

        Task PreloadResourceAsync(CancellationToken token);
    }
}
