/*
 * Handles a progressive jackpot win. It shows the reward popup, claims the personal progressive
 * and jackpot rewards, and shares a feed post if the player asked for it. The claim starts as soon
 * as the popup returns and runs while sharing happens. It is awaited last, so the method ends only
 * when both have finished.
 */
using System.Threading.Tasks;
using BB.Controllers;
using BB.Features.Communication;
using BB.Features.Feed;
using BB.Features.Feed.Model;
using BB.Features.Models.Rewards;
using BB.MonosyneExt;
using BB.Slots.Common.Data;
using BB.Slots.Common.Flow.Modules.PersonalProgressive.Common.Views;
using BB.Slots.Common.Flow.Modules.PersonalProgressive.V2.Services;
using BB.Slots.Common.Info;
using BB.Slots.Common.Ui.Popups.Base;

namespace BB.Slots.Common.Flow.Modules.PersonalProgressive.V2.Components
{
    public class ProgressiveJackpotWinHandlerComponent : FrameworkSlotComponentBase, IProgressiveJackpotWinHandler
    {
        private readonly ISlotPopupsFactory _slotPopupsFactory;
        private readonly IFeedpostSharingCommand _feedpostSharingCommand;
        private readonly AuthenticatedSession _authenticatedSession;
        private readonly ISlotRewardsManager _slotRewards;

        public override bool HasFastInitialization => true;

        public ProgressiveJackpotWinHandlerComponent(ISlotPopupsFactory slotPopupsFactory, IFeedpostSharingCommand feedpostSharingCommand, ISlotRewardsManager slotRewards, AuthenticatedSession authenticatedSession)
        {
            _slotPopupsFactory = slotPopupsFactory;
            _feedpostSharingCommand = feedpostSharingCommand;
            _slotRewards = slotRewards;
            _authenticatedSession = authenticatedSession;
        }

        public async Task HandleAsync(long amount, FeedpostModel shahingInfo)
        {
            // The popup is told whether the session supports sharing, which selects its share or
            // no-share layout.
            var popupResult = await _slotPopupsFactory.ShowSlotPopupAsync<IProgressiveJackpotRewardPopup, ProgressiveJackpotRewardPopupResultType>(p =>
            {
                p.WithParams(amount, _authenticatedSession.SupportsSharing);
            });

            var claimRewardsTask = _slotRewards.ClaimRewardsAsync(SlotRewardsProcessingParams.Spin, RewardEvent.PersonalProgressive, RewardEvent.ProgressiveJackpot);

            // Sharing runs only if the component is still alive, the popup result reports
            // completion, and the player closed with share.
            if (IsControllerAlive && popupResult.IsCompleted && popupResult.Result == ProgressiveJackpotRewardPopupResultType.CloseWithShare)
            {
                await _feedpostSharingCommand.ExecuteAsync(this, shahingInfo);
            }

            await claimRewardsTask;
        }

        public Task HandleAsync(long amount, int cityId)
        {
            // Builds the jackpot feed post from the city id and amount, then follows the same
            // handling.
            return HandleAsync(amount, Feedpost.Jackpot(cityId, amount));
        }
    }
}
