/*
 * Collects one mid-tier reward, choosing the path by reward type. Chef ingredient rewards go
 * through the rewards handler with chef settings, inside a child view context. Every other reward
 * is claimed through the rewards manager. For a pantry pass the player chose to pick now, three
 * steps come before the claim. A pantry pass model is added to the golden pantry data, the session
 * is marked to use a pantry pass, and that pass becomes the current one.
 */
using BB.Controllers;
using BB.Features.Chef.Domain.DataProviders;
using BB.Features.Chef.Domain.Models;
using BB.Features.Chef.Domain.Sessions;
using BB.Features.Models.Rewards;
using BB.Features.Rewards;
using System.Linq;
using System.Threading.Tasks;

namespace BB.Features.Chef.Popup.Main.TiersMapPopup.MidTierReward
{
    internal class MidTierCollectRewardHandler : IMidTierCollectRewardHandler
    {
        private readonly ChefSession _chefSession;
        private readonly IRewardsHandler _rewardHandler;
        private readonly IRewardsManager _rewardsManager;
        private readonly IChefGoldenPantryDataProvider _goldenPantryDataProvider;

        public MidTierCollectRewardHandler(ChefSession chefSession, IRewardsHandler rewardHandler,
            IRewardsManager rewardsManager, IChefGoldenPantryDataProvider goldenPantryDataProvider)
        {
            _chefSession = chefSession;
            _rewardHandler = rewardHandler;
            _rewardsManager = rewardsManager;
            _goldenPantryDataProvider = goldenPantryDataProvider;
        }

        public async Task CollectMidTierRewardAsync(ControllerBase controller, RewardModel reward, MidTierRewardPopupResult rewardPopupResult)
        {
            if (reward.ContainsChefIngredient())
            {
                // The child context is disposed only after the awaited handling finishes.
                using(var context = controller.ViewContext.CreateChild())
                    await _rewardHandler.HandleAsync(controller, new[] { reward }, RewardsHandlerSettings.ChefRewardsHandlerSettings, context);
            }
            else if (reward.IsPantryPass())
            {
                // Any other popup result leaves the pantry data and the session untouched and only
                // claims the reward.
                if (rewardPopupResult == MidTierRewardPopupResult.PickNow)
                {
                    var rewardPantryPass = reward.Options.PantryPass;
                    var pantryPassModel = new ChefPantryPassModel(rewardPantryPass.Id, rewardPantryPass.Amount,
                        rewardPantryPass.EndTime, rewardPantryPass.Duration);
                    _goldenPantryDataProvider.Model.AddPantryPass(pantryPassModel);
                    _chefSession.ShouldUsePantryPass = true;
                    // LINQ First throws if no pass matches. A match is expected because the pass
                    // was just added. If several passes share the id, the earliest one in the list
                    // is taken.
                    _goldenPantryDataProvider.CurrentPantryPass = _goldenPantryDataProvider.Model.PantryPasses
                        .First(pp => pp.Id == reward.Options.PantryPass.Id);
                }

                // The pantry pass is claimed whether or not it was picked now.
                _rewardsManager.ClaimRewards(new[] { reward });
            }
            else
            {
                _rewardsManager.ClaimRewards(new[] { reward });
            }
        }
    }
}
