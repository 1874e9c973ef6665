/*
 * Picks the behaviour strategy for a given type by asking each injected strategy whether it is
 * eligible.
 */
namespace BB.Features.Store.MainPopup.BehaviourStrategies
{
    internal class StorePopupBehaviourStrategyProvider : IStorePopupBehaviourStrategyProvider
    {
        private readonly IStorePopupBehaviourStrategy[] _storePopupBehaviourStrategies;

        public StorePopupBehaviourStrategyProvider(IStorePopupBehaviourStrategy[] storePopupBehaviourStrategies)
        {
            _storePopupBehaviourStrategies = storePopupBehaviourStrategies;
        }

        public IStorePopupBehaviourStrategy GetStrategy(StorePopupBehaviourStrategyType type)
        {
            // Array order decides which strategy wins when several accept the same type; when none
            // does, or the array is empty, the result is null and callers must handle it.
            foreach (var strategy in _storePopupBehaviourStrategies)
            {
                if (strategy.IsEligible(type))
                {
                    return strategy;
                }
            }

            return null;
        }
    }
}
