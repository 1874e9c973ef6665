/*
 * Dispatch side of chef events: each method announces one occurrence, passing reward arrays for
 * ingredient, pantry pass and extra dish rewards. IChefEventProducer declares events for several
 * of these, such as IngredientsClaimed and PantryPassClaimed.
 */
using BB.Features.Models.Rewards;

namespace BB.Features.Chef.External
{
    public interface IChefEventDispatcher
    {
        // Commands
        void DispatchIngredientsClaimed(RewardModel[] rewards);
        void DispatchPantryPassBenefitReady();
        void DispatchPantryPassClaimed(RewardModel[] rewards);
        void DispatchOpenPantryPass();
        void DispatchWateringMultiplierReceived();
        void DispatchExtraDishRewardLimitedReceived(RewardModel[] reward);
    }
}
