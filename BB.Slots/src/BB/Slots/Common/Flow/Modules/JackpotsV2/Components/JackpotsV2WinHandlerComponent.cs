/*
 * Presents a jackpot win and settles its rewards. HandleAsync shows the jackpot reward popup with
 * the win amount, index and currency, and waits for it to close. It then starts claiming the
 * rewards. If the player closed the popup with share while the controller is still alive, it runs
 * the feed-post sharing command before it awaits the claim.
 */
using System.Threading.Tasks;
using BB.Controllers;
using BB.Features.Communication;
using BB.Features.Feed;
using BB.Features.Feed.Model;
using BB.Features.Models.Rewards;
using BB.Slots.Common.Data;
using BB.Slots.Common.Flow.Modules.JackpotsV2.Services;
using BB.Slots.Common.Flow.Modules.JackpotsV2.Views;
using BB.Slots.Common.Flow.Modules.PersonalProgressive.Common.Views;
using BB.Slots.Common.Info;
using BB.Slots.Common.Ui.Popups.Base;
using Core;

namespace BB.Slots.Common.Flow.Modules.JackpotsV2.Components
{
	public class JackpotsV2WinHandlerComponent : FrameworkSlotComponentBase, IJackpotsV2WinHandler
	{
		private readonly ISlotPopupsFactory _slotPopupsFactory;

		private readonly IFeedpostSharingCommand _feedpostSharingCommand;

		private readonly ISlotRewardsManager _slotRewards;

		private readonly AuthenticatedSession _authenticatedSession;

		public override bool HasFastInitialization => true;

		public JackpotsV2WinHandlerComponent(ISlotPopupsFactory slotPopupsFactory, IFeedpostSharingCommand feedpostSharingCommand, ISlotRewardsManager slotRewards, AuthenticatedSession authenticatedSession)
		{
			_slotPopupsFactory = slotPopupsFactory;
			_feedpostSharingCommand = feedpostSharingCommand;
			_slotRewards = slotRewards;
			_authenticatedSession = authenticatedSession;
		}

		public async Task HandleAsync(long amount, FeedpostModel shahingInfo, int winIndex, int winCurrencyId)
		{
			OperationResult<ProgressiveJackpotRewardPopupResultType> result = await _slotPopupsFactory.ShowSlotPopupAsync<IJackpotsV2RewardPopup, ProgressiveJackpotRewardPopupResultType>(delegate(IJackpotsV2RewardPopup p)
			{
				p.WithParams(amount, _authenticatedSession.SupportsSharing, winIndex, winCurrencyId);
			});
			// The claim starts before sharing and is awaited last, so the two run together.
			// JackpotsV2 processing params are used only when rewards for that event are pending;
			// otherwise the Spin params are used.
			Task<System.Collections.Generic.IReadOnlyList<RewardModel>> claimRewardsTask = _slotRewards.ClaimRewardsAsync(_slotRewards.HasRewards(RewardEvent.JackpotsV2) ? SlotRewardsProcessingParams.JackpotsV2 : SlotRewardsProcessingParams.Spin, new RewardEvent[] { RewardEvent.JackpotsV2 });
			// Sharing is skipped if the popup did not complete or the controller is gone.
			if (base.IsControllerAlive && result.IsCompleted && result.Result == ProgressiveJackpotRewardPopupResultType.CloseWithShare)
			{
				await _feedpostSharingCommand.ExecuteAsync(this, shahingInfo);
			}
			await claimRewardsTask;
		}
	}
}
