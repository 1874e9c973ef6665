/*
 * Creates Thanksgiving views for the mini game, pre-round widgets, round feature bar, bingo
 * animation and round summary. Most creators are asynchronous and cancellable and return an
 * OperationResult. The character follower and explosion creators are synchronous and return the
 * view directly. Parameters carry the model, reward or mode a view is built for.
 */
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using BB.Bingo.Room.Common.Mods.ModViews;
using BB.Bingo.RoomModules.Thanksgiving.Common.Models;
using BB.Bingo.RoomModules.Thanksgiving.MiniGame.Views;
using BB.Bingo.RoomModules.Thanksgiving.PreRoundModesWidget.Views;
using BB.Bingo.RoomModules.Thanksgiving.PreRoundProgressWidget.Views;
using BB.Bingo.RoomModules.Thanksgiving.RoundFeatureBar.Views;
using BB.Bingo.RoomModules.Thanksgiving.RoundSummary.Views;
using BB.Features.Models.Rewards;
using Core;

namespace BB.Bingo.RoomModules.Thanksgiving.Common
{
    internal interface IThanksgivingViewsFactory
    {
        Task<OperationResult<IThanksgivingMiniGameView>> CreateMiniGameViewAsync(IReadOnlyList<RewardModel> finishRewards, CancellationToken token);
        /// <summary>
        /// One content view is built per mini game level model.
        /// </summary>
        Task<OperationResult<IThanksgivingMiniGameContentView>> CreateMiniGameContentViewAsync(ThanksgivingMiniGameLevelModel levelModel, CancellationToken token);
        /// <summary>
        /// Asynchronous follower creation for the mini game; CreateCharacterFollowerView below
        /// gives a follower synchronously with no token or result wrapper.
        /// </summary>
        Task<OperationResult<IThanksgivingCharacterFollowerView>> CreateMiniGameCharacterFollowerViewAsync(CancellationToken token);
        IThanksgivingCharacterFollowerView CreateCharacterFollowerView();
        /// <summary>
        /// Small and big explosions come from separate creators and are later passed to the content
        /// view to play.
        /// </summary>
        IThanksgivingMiniGameExplosion CreateMiniGameSmallExplosionView();
        IThanksgivingMiniGameExplosion CreateMiniGameBigExplosionView();
        Task<OperationResult<IThanksgivingPreRoundModesWidgetView>> CreatePreRoundModesWidgetViewAsync(CancellationToken token);
        /// <summary>
        /// Builds the round feature bar view for a mode index together with a flag saying whether a
        /// boost is active.
        /// </summary>
        Task<OperationResult<IThanksgivingRoundFeatureBarView>> CreateRoundProgressBarViewAsync(int modeIndex, bool isBoostActive, CancellationToken token);
        /// <summary>
        /// The fly item is returned through the shared IModFlyAnimView type rather than a
        /// Thanksgiving-specific one.
        /// </summary>
        Task<OperationResult<IModFlyAnimView>> CreateBingoAnimationFlyItemViewAsync(int modeIndex, CancellationToken token);
        Task<OperationResult<IThanksgivingBingoAnimationView>> CreateBingoAnimationViewAsync(int modeIndex, CancellationToken token);
        Task<OperationResult<IThanksgivingPreRoundProgressWidgetView>> CreatePreRoundProgressWidgetViewAsync(ThanksgivingRoundModel roundModel, CancellationToken token);
        /// <summary>
        /// Besides the round model, the maximized popup receives a newAnimation flag.
        /// </summary>
        Task<OperationResult<IThanksgivingPreRoundMaximizedPopupView>> CreatePreRoundMaximizedPopupViewAsync(ThanksgivingRoundModel roundModel, bool newAnimation, CancellationToken token);
        /// <summary>
        /// The summary progress view is built from mode, progress and boost progress values.
        /// </summary>
        Task<OperationResult<IThanksgivingSummaryProgressView>> CreateSummaryProgressViewAsync(int mode, int progress, int boostProgress, CancellationToken token);
        /// <summary>
        /// Each summary reward box and row view below is created for a single reward model.
        /// </summary>
        Task<OperationResult<IThanksgivingSummaryRewardBoxView>> CreateSummaryRewardBoxViewAsync(RewardModel reward, CancellationToken token);
        Task<OperationResult<IThanksgivingSummaryGrandMilestoneRewardsView>> CreateSummaryGrandRewardsViewAsync(CancellationToken token);
        Task<OperationResult<IThanksgivingSummaryRowRewardView>> CreateSummaryRowRewardViewAsync(RewardModel reward, CancellationToken token);
        Task<OperationResult<IThanksgivingSummaryRowAdditionalRewardView>> CreateSummaryRowAdditionalRewardViewAsync(RewardModel reward, CancellationToken token);
        /// <summary>
        /// The BFF widget is built for a maximum mode index.
        /// </summary>
        Task<OperationResult<IThanksgivingPreRoundBffWidgetView>> CreatePreRoundBffWidgetViewAsync(int maxModeIndex, CancellationToken token);
    }
}
