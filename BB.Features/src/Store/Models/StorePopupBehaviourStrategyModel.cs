/*
 * Base popup behaviour strategy that holds only its type. The Standard strategy uses this class
 * directly, and the animated strategies derive from it.
 */
using BB.Features.Store.MainPopup.BehaviourStrategies;

namespace BB.Features.Store.Models
{
    public class StorePopupBehaviourStrategyModel
    {
        public StorePopupBehaviourStrategyModel(StorePopupBehaviourStrategyType type) => Type = type;

        public readonly StorePopupBehaviourStrategyType Type;
    }
}
