/*
 * Factory for cooking flows, with one creator per cooking outcome such as a new dish, the same
 * dish, or completion of a category, restaurant, challenge or secret category. Each creator builds
 * a Flow bound to the caller's cancellation token.
 */
using System.Threading;
using Core.Utils;

namespace BB.Features.Chef.Popup.Main.CookingFlow
{
    internal interface IChefCookingFlowFactory
    {
        Flow CreateCookingNewDish(CancellationToken token);
        Flow CreateCookingSameDish(CancellationToken token);
        Flow CreateCategoryCompletionCooking(CancellationToken token);
        Flow CreateRestaurantCompletingCooking(CancellationToken token);
        Flow CreateCookOffChallengeCompletionCooking(CancellationToken token);
        Flow CreateSecretCategoryCompletionCooking(CancellationToken token);
        Flow CreateTierMapAnimation(CancellationToken token);
        /// <summary>
        /// Wraps an existing flow rather than building a new one. The ignoreEndOfFlow flag is
        /// supplied with the flow and the token.
        /// </summary>
        Flow WrapFlowWithTierButtonCyclicAnimationPaused(Flow flow, CancellationToken token, bool ignoreEndOfFlow);
        Flow CreateCategorySetCompletionCooking(CancellationToken token);
    }
}
