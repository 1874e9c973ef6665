/*
 * Builds and runs one cooking sequence for the chef popup, chosen from the rewards the rewards
 * manager holds right now. HandleAsync picks one main cooking flow by reward priority. It may add
 * a leaderboard popup task. It then adds either the tier map animation or the close-kitchen
 * extra-dish task. The factory wraps the whole sequence for tier-button animation pausing, and the
 * result runs with the back button locked. Cancelling through the caller's token ends the run
 * without an exception.
 */
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using BB.Features.Chef.Domain.Sessions;
using BB.Features.Chef.Popup.Infrastructure;
using BB.Features.Chef.Popup.Main.CookingFlow.Infrastructure;
using BB.Features.Models.Rewards;
using BB.Features.Rewards;
using BB.Utils;
using Core.Utils;

namespace BB.Features.Chef.Popup.Main.CookingFlow
{
    internal class ChefCookingFlowHandler : IChefCookingFlowHandler
    {
        private readonly ChefSession _chefSession;
        private readonly IChefCookingFlowFactory _flowFactory;
        private readonly IRewardsManager _rewardsManager;
        private readonly IChefBackButtonLocker _chefBackButtonLocker;
        private readonly IChefCookingFlowDataProvider _cookingFlowDataProvider;

        public ChefCookingFlowHandler(ChefSession chefSession,
            IChefCookingFlowFactory flowFactory, IRewardsManager rewardsManager,
            IChefBackButtonLocker chefBackButtonLocker,
            IChefCookingFlowDataProvider cookingFlowDataProvider)
        {
            _chefSession = chefSession;
            _flowFactory = flowFactory;
            _rewardsManager = rewardsManager;
            _chefBackButtonLocker = chefBackButtonLocker;
            _cookingFlowDataProvider = cookingFlowDataProvider;
        }

        public async Task HandleAsync(CancellationToken token)
        {
            Flow flow = new Flow(token, "Cooking Flow");

            // The rewards list is copied to an array once, so every Any check below scans the same
            // snapshot.
            RewardModel[] rewards = _rewardsManager.List().ToArray();

            // The chain is ordered by priority and only the first match adds a flow: rewards
            // holding both a category completion and a chef completion produce the restaurant
            // completing flow, not the category one.
            if (rewards.Any(r => r.IsChefRecompletion()))
            {
                flow.WithFlow(_flowFactory.CreateCookOffChallengeCompletionCooking(token));
            }
            else if (rewards.Any(r => r.IsChefSecretCategoryCompletion()))
            {
                flow.WithFlow(_flowFactory.CreateSecretCategoryCompletionCooking(token));
            }
            else if (rewards.Any(r => r.IsChefCompletion()))
            {
                flow.WithFlow(_flowFactory.CreateRestaurantCompletingCooking(token));
            }
            else if (rewards.Any(r => r.IsChefCategorySetCompletion()))
            {
                flow.WithFlow(_flowFactory.CreateCategorySetCompletionCooking(token));
            }
            else if (rewards.Any(r => r.IsChefCategoryCompletion()))
            {
                flow.WithFlow(_flowFactory.CreateCategoryCompletionCooking(token));
            }
            else
            {
                // With no completion reward at all, the restaurant's ProgressHasChanged flag
                // chooses between the new-dish and same-dish flows.
                flow.WithFlow(_chefSession.Restaurant.ProgressHasChanged
                    ? _flowFactory.CreateCookingNewDish(token)
                    : _flowFactory.CreateCookingSameDish(token));
            }

            // Options may be null; comparing with true treats a null Options or null flag as not
            // unlocked. The session flag is set now, while the flow is built, not when the popup
            // shows.
            if (rewards.Any(r => r.Options?.IsLeaderBoardUnlocked == true))
            {
                flow.WithTask(_cookingFlowDataProvider.ShowLeaderBoardUnlockedPopup);
                _chefSession.ShouldShowLeaderBoardFeatureAreaTab = true;
            }

            // The same flag is passed to the wrapper below, so pausing the tier button animation
            // matches whether the tier map animation was added.
            bool tierLevelUpExists = rewards.Any(r => r.IsAnyChefTierReward());
            if (tierLevelUpExists) { flow.WithFlow(_flowFactory.CreateTierMapAnimation(token)); }
            else
            {
                // The condition is passed as a lambda, so the Flow reads
                // ShouldPlayExtraDishRewardAnimation itself rather than this method reading it
                // now.
                flow.WithTask(_cookingFlowDataProvider.CloseKitchenAndPlayExtraDishRewardAnimations,
                    () => _chefSession.ShouldPlayExtraDishRewardAnimation);
            }

            // The wrapper returns a new flow, and it must replace the local one, or running the
            // old one would skip the wrapping.
            flow = _flowFactory.WrapFlowWithTierButtonCyclicAnimationPaused(flow, token, tierLevelUpExists);

            // Only cancellations caused by this token are swallowed; an OperationCanceledException
            // from any other source still propagates.
            try
            {
                // The lock's disposable is held for the whole run and released when the flow
                // finishes, fails or is cancelled.
                using (_chefBackButtonLocker.Lock())
                {
                    await flow.Run().WithFastCancellation(token);
                }
            }
            catch (OperationCanceledException) when (token.IsCancellationRequested) { }
        }
    }
}
