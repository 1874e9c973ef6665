/*
 * Declares the boosts tab animator, initialized with an IBoostTabView and an IFramePulse. It plays
 * cancellable sequences for boost expiry, enrollment on the balance table with or without tile
 * particles, freebie collection and video-ad rewards. Calls that touch the balance take the new
 * BoostsBalanceTableModel and the active boost count.
 */
using System.Threading;
using System.Threading.Tasks;
using BB.Features.Store.Extensions.Freebies.Tile.Views;
using BB.Features.Store.Tabs.Boosts.Models;
using BB.Features.Store.Tiles.FeaturedSystem;
using Monosyne;

namespace BB.Features.Store.Tabs.Boosts.Views.Animations
{
    internal interface IBoostTabAnimator
    {
        void Initialize(IBoostTabView tabView, IFramePulse framePulse);

        Task PlayBoostExpireAnimationAsync(StoreBoostModel storeBoostModel,
            BoostsBalanceTableModel newBalanceItemsTableModel, int activeBoostsAmount, CancellationToken token);

        /// <summary>
        /// Takes the same tile, purchase component id and particles node as
        /// IBoostTileAnimator.PlayParticlesAsync, plus the enrollment arguments of
        /// PlayEnrollOnBalanceAnimationsAsync.
        /// </summary>
        Task PlayParticlesOnTileAndEnrollOnBalanceAnimationsAsync(StoreBoostModel storeBoostModel,
            BoostsBalanceTableModel newBalanceItemsTableModel, int activeBoostsAmount, IFeaturedSystemTileView featuredSystemTileView,
            ulong purchaseComponentId, BB.Assets.IContentView particlesNode, CancellationToken token);
        Task PlayEnrollOnBalanceAnimationsAsync(StoreBoostModel storeBoostModel,
            BoostsBalanceTableModel newBalanceItemsTableModel, int activeBoostsAmount, CancellationToken token);
        Task PlayFreebieCollectAnimationAsync(string freebieSkin, IFreebieTileView freebieTileView,
            BB.Features.Models.Rewards.RewardModel rewardModel, BB.Controllers.IViewContext viewContext, CancellationToken token);

        Task PlayVideoAdsRewardingAnimationAsync(BB.Features.Models.Rewards.RewardModel reward,
            BB.Controllers.IViewContext viewContext, CancellationToken token);
    }
}
