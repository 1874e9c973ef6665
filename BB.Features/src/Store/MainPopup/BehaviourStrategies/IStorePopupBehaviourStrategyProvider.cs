/*
 * Returns the behaviour strategy for a StorePopupBehaviourStrategyType.
 */
namespace BB.Features.Store.MainPopup.BehaviourStrategies
{
    internal interface IStorePopupBehaviourStrategyProvider
    {
        IStorePopupBehaviourStrategy GetStrategy(StorePopupBehaviourStrategyType type);
    }
}
