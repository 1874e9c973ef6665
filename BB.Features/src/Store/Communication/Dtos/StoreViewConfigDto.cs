/*
 * Store view configuration: popup behaviour strategy and skin source.
 */
namespace BB.Features.Store.Communication.Dtos
{
    public class StoreViewConfigDto
    {
        public StorePopupBehaviourStrategyDto behaviour_strategy;
        
        public StoreSkinDto skin_source;
    }
}
