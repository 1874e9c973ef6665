/*
 * Gacha part of the round summary screen, also acting as a container of fly-reward points. It
 * exposes mixer items and placeholders for the big-win reward and the announcement. Awaitable
 * animations cover playing, shaking, collecting eggs, increasing eggs and showing a big win.
 * Synchronous state switches hide the view or eggs and show or freeze the eggs bar.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using BB.Assets;
using BB.Bingo.RoomBasis.RoundSummary.SummaryScreen.Common;
using BB.Bingo.RoomBasis.RoundSummary.SummaryScreen.Common.Views;
using BB.Bingo.RoomModules.Gacha.MiniGame.Views;
using BB.Features.Models.Rewards;
using Monosyne;
using Monosyne.Scene.V3;

namespace BB.Bingo.RoomModules.Gacha.RoundSummary.Views
{
    interface IGachaRewardSummaryView: IRoundSummaryPartialView, IFlyRewardPointsContainer
    {
        /// <summary>
        /// Exposes concrete MixerItemView items, not the IMixerItemView interface used by the
        /// mini-game view.
        /// </summary>
        IReadOnlyList<MixerItemView> MixerItems { get; }

        ContainerNode BigWinRewardPlacehodlder { get; }
        AbstractNode GetAnouncePlaceholder();
        /// <summary>
        /// PlayAsync, ShakeAsync, ToCollectEggAsync and HideCollectEggAsync take no cancellation
        /// token. ShowBigWinAsync, AnimateAdditionalRewardAsync, IncreaseEggsAsync and
        /// SetStartPlaceholderStateAsync do.
        /// </summary>
        Task PlayAsync();
        Task ShakeAsync();
        Task ToCollectEggAsync();
        Task ShowBigWinAsync(IContentView rewardView, long amount, System.Threading.CancellationToken cancellationToken);
        Task AnimateAdditionalRewardAsync(System.Threading.CancellationToken cancellationToken);
        void HideBigWin();
        void ToHide();
        void ToHideEggs();
        Task HideCollectEggAsync();
        void ToShowEggsBar();
        void ToStaticEggsBar();
        void ToBigWinCollectState();
        Task IncreaseEggsAsync(int count, System.Threading.CancellationToken cancellationToken);

        /// <summary>
        /// Takes both the current and the old reward text, together with the initial and the won
        /// egg counts.
        /// </summary>
        void InitializeEggsPanel(IReadOnlyList<IContentView> rewardViews, string rewardText, string oldRewardText, int initEggsCount, int wonEggsCount);
        Task SetStartPlaceholderStateAsync(RewardModel reward, System.Threading.CancellationToken cancellationToken);
    }
}
