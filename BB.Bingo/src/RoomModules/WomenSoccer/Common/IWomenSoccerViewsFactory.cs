/*
 * Creates the module's views: the scene, tiers, widgets, popups, summary parts and fly items.
 * Every creator is async, takes a CancellationToken and returns the view wrapped in an
 * OperationResult. The exceptions are the two goal-gates target creators, which are synchronous
 * and return the view directly.
 */
using BB.Bingo.Common;
using BB.Bingo.Common.Commands.RewardsSummaryPopup;
using BB.Bingo.RoomModules.WomenSoccer.Common.Models;
using BB.Bingo.RoomModules.WomenSoccer.MiniGame.Views;
using BB.Bingo.RoomModules.WomenSoccer.PreRoundProgressWidget.Views;
using BB.Bingo.RoomModules.WomenSoccer.PreRoundSideWidget.Views;
using BB.Bingo.RoomModules.WomenSoccer.RoundFeatureBar.Views;
using BB.Bingo.RoomModules.WomenSoccer.RoundSummary.Views;
using BB.Features.Models.Rewards;
using Core;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace BB.Bingo.RoomModules.WomenSoccer.Common
{
    internal interface IWomenSoccerViewsFactory
    {
        Task<OperationResult<IWomenSoccerMiniGameSceneView>> CreateMiniGameSceneViewAsync(CancellationToken token);
        /// <summary>
        /// Takes a tier model and a mode index. The tier view it returns is the input that
        /// IWomenSoccerUnitsFactory uses to build the in-game units.
        /// </summary>
        Task<OperationResult<IWomenSoccerMiniGameTierView>> CreateMiniGameTierViewAsync(WomenSoccerTierModel tierModel, int mode, CancellationToken token);
        /// <summary>
        /// Returns a round feature bar view despite its name. Like the two bingo animation
        /// creators, it takes a mode index and a boost flag.
        /// </summary>
        Task<OperationResult<IWomenSoccerRoundFeatureBarView>> CreateRoundProgressBarViewAsync(int modeIndex, bool isBoostActive, CancellationToken token);
        Task<OperationResult<IWomenSoccerModFlyAnimView>> CreateBingoAnimationFlyItemViewAsync(int modeIndex, bool isBoostActive, CancellationToken token);
        Task<OperationResult<IWomenSoccerBingoAnimationView>> CreateBingoAnimationViewAsync(int modeIndex, bool isBoostActive, CancellationToken token);
        Task<OperationResult<IWomenSoccerPreRoundProgressWidgetView>> CreatePreRoundProgressWidgetViewAsync(WomenSoccerProgressModel progressModel, CancellationToken token);
        Task<OperationResult<IWomenSoccerPreRoundSideWidgetView>> CreatePreRoundSideWidgetViewAsync(CancellationToken token);
        /// <summary>
        /// Synchronous, with no token and no OperationResult. The goal-gates component takes lists
        /// of these separator views, and of the value views below, through SetSeparatorViews and
        /// SetValueTextViews.
        /// </summary>
        IWomenSoccerGoalGatesTargetSeparatorView CreateGoalGatesTargetSeparatorView(int tierNumber);
        IWomenSoccerGoalGatesTargetValueView CreateGoalGatesTargetValueView(int tierNumber);
        Task<OperationResult<IWomenSoccerGoalGatesFlyTargetValueView>> CreateGoalGatesFlyTargetValueViewAsync(int tierNumber, int value, CancellationToken token);
        Task<OperationResult<IWomenSoccerMiniGameDisconnectionPopupView>> CreateMiniGameDisconnectionPopupViewAsync(int kicksLeft, CancellationToken token);
        /// <summary>
        /// Returns the shared rewards summary popup type rather than a module-specific view, and
        /// takes no summary data.
        /// </summary>
        Task<OperationResult<IRewardsSummaryPopup>> CreateMiniGameSummaryPopupViewAsync(CancellationToken token);
        Task<OperationResult<IWomenSoccerWinPopupView>> CreateWinPopupViewsAsync(int tierNumber, IReadOnlyList<RewardModel> rewardModels, int mode, CancellationToken token);
        Task<OperationResult<IWomenSoccerTutorialPopupView>> CreateTutorialPopupViewAsync(CancellationToken token);

        Task<OperationResult<IWomenSoccerSummaryProgressView>> CreateSummaryProgressViewAsync(int modeIndex, CancellationToken token);
        Task<OperationResult<IWomenSoccerSummaryMilestonesRewardsView>> CreateSummaryMilestonesRewardsViewAsync(int modeIndex, CancellationToken token);
        /// <summary>
        /// The only summary creator that needs a tier number in addition to the mode index.
        /// </summary>
        Task<OperationResult<IWomenSoccerSummaryGrandMilestoneRewardsView>> CreateSummaryGrandMilestoneRewardsViewAsync(int modeIndex, int tierNumber, CancellationToken token);
        Task<OperationResult<IWomenSoccerPreRoundModeSelectionFlyItemView>> CreatePreRoundModeSelectionFlyItemViewAsync(int modeIndex, CancellationToken token);

        Task<OperationResult<IWomenSoccerModeSelectionView>> CreateModeSelectionViewAsync(CancellationToken token);
        /// <summary>
        /// The only creator here that also receives the config.
        /// </summary>
        Task<OperationResult<IWomenSoccerPreRoundMaximizedWidgetView>> CreatePreRoundMaximizedWidgetViewAsync(WomenSoccerTierModel tierModel, WomenSoccerConfig config, CancellationToken token);
        Task<OperationResult<IWomenSoccerPreRoundBffWidgetContainerView>> CreatePreRoundBffWidgetContainerViewAsync(CancellationToken token);
        Task<OperationResult<IWomenSoccerBffOverCardSelectionView>> CreateBffOverCardSelectionViewAsync(int maxModeIndex, CancellationToken token);
    }
}
