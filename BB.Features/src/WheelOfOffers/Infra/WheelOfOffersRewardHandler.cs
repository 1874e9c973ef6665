using System.Linq;
using System.Threading.Tasks;
using BB.Commands;
using BB.Controllers;
using BB.Features.Models.Rewards;
using BB.Features.Rewards;
using BB.Features.WheelOfOffers.Views;
using BB.UI.ShowingBehavior;
using BB.Utils;
using JetBrains.Annotations;
using Monosyne;

namespace BB.Features.WheelOfOffers.Infra
{
	/// <summary>
	/// Hands out the rewards a wheel returned, in three steps. First it shows a confirmation popup
	/// for the first Woo-event reward with a positive amount and waits for it to close. Then it
	/// claims boost and bingo-round rewards directly through the rewards manager. Finally it passes
	/// the ids of all other rewards to the general rewards handler with the wheel-specific
	/// settings.
	/// </summary>
	internal class WheelOfOffersRewardHandler : IWheelOfOffersRewardHandler
	{
		private readonly IShowPopupCommand _showPopupCommand;
		private readonly IRewardsHandler _rewardsHandler;
		private readonly IRewardsManager _rewardsManager;

		public WheelOfOffersRewardHandler(IShowPopupCommand showPopupCommand, IRewardsHandler rewardsHandler, IRewardsManager rewardsManager)
		{
			_showPopupCommand = showPopupCommand;
			_rewardsHandler = rewardsHandler;
			_rewardsManager = rewardsManager;
		}

		public async Task HandleAsync([NotNull] ControllerBase controller, [NotNull] RewardModel[] wheelRewards)
		{
			// Only one reward is shown, even when several match. With no match, the popup is
			// skipped and claiming still goes ahead.
			var rewardToDisplay = wheelRewards.FirstOrDefault(r => r.Amount > 0 && r.Event == RewardEvent.Woo);
			if (rewardToDisplay != null)
			{
				await _showPopupCommand.CreateAndShowPopupAsync<IWheelPurchaseConfirmationPopup, Unit>(controller, popup => popup.WithReward(rewardToDisplay), ShowingBehaviors.DefaultNoTapOutside);
			}

			// These four types skip the general handler. They are claimed straight away, before
			// the remaining rewards are processed.
			var rewardsFromGift = wheelRewards.Where(r => r.Type.In(RewardType.BoostDaubAlert,
				RewardType.BoostDoubleXp,
				RewardType.BoostEliteConsumable,
				RewardType.BingoRound)).ToArray();

			_rewardsManager.ClaimRewards(rewardsFromGift);

			// The reward shown in the popup is still included here unless its type is one of the
			// four claimed above.
			var remainingRewards = wheelRewards.Except(rewardsFromGift).Select(r => r.Id).ToArray();
			await _rewardsHandler.HandleAsync(controller, remainingRewards, RewardsHandlerSettings.WheelOfOffersRewardsHandlerSettings);
		}
	}
}
