/*
 * Pairs an integer strategy type with its behaviour strategy data.
 */
namespace BB.Features.Store.Communication.Dtos
{
    public class StorePopupBehaviourStrategyDto
    {
        public int type;
        
        public BehaviourStrategyDto data;
    }
}
