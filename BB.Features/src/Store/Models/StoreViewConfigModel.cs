/*
 * Holds the popup behaviour strategy and the skin chosen for the store view.
 * StoreViewConfigModelConverter always fills both, falling back to Standard and base_template.
 */
namespace BB.Features.Store.Models
{
    public class StoreViewConfigModel
    {
        public StoreViewConfigModel(
            StorePopupBehaviourStrategyModel storePopupBehaviourStrategyModel,
            StoreSkinModel storeSkinModel)
        {
            StorePopupBehaviourStrategyModel = storePopupBehaviourStrategyModel;
            StoreSkinModel = storeSkinModel;
        }

        public readonly StorePopupBehaviourStrategyModel StorePopupBehaviourStrategyModel;
        public readonly StoreSkinModel StoreSkinModel;
    }
}
