/*
 * Declares a disposable collect-reward animator for a mid-tier gift. Setup receives what the
 * animation needs, and three awaitable stages follow, declared as start, collect and end.
 * WaitForPopupResultAsync yields the MidTierRewardPopupResult that IMidTierCollectRewardHandler
 * takes.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using BB.Features.Models.Rewards;

namespace BB.Features.Chef.Popup.Main.TiersMapPopup.MidTierReward
{
    internal interface IChefMidTierGiftCollectRewardAnimator : IDisposable
    {
        /// <summary>
        /// Takes the UI config, collect component, gift view, reward, tier id and a flag marking
        /// the last reward.
        /// </summary>
        void Setup(ChefTiersMapPopupUiConfig uiConfig,
            IChefTiersMapMidTierCollectGiftRewardComponent collectComponent,
            IChefTiersMapMidTierGiftView giftView, RewardModel reward, int tierId, bool isLastReward);
        Task StartCollectAsync();
        /// <summary>
        /// Of the three stages, only collect takes a CancellationToken.
        /// </summary>
        Task CollectAsync(CancellationToken token);
        Task EndCollectAsync();
        Task<MidTierRewardPopupResult> WaitForPopupResultAsync();
    }
}
