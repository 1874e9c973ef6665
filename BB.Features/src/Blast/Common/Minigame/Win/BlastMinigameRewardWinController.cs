/*
 * Ends a minigame round that produced rewards. Blast outcome rewards go to the rewards handler
 * while music playback is registered as uncontrolled. Then, in eligibility mode outside the last
 * tutorial pick, a continue-play popup is shown. The popup is created earlier in
 * PreparePopupsInFlowAsync under the same precomputed flag that ProcessPopupsInFlowAsync checks,
 * and the flow is checked for a stop after creation and after rewards. Eligibility mode keeps the
 * player in the game; otherwise the game is exited.
 */
using System.Linq;
using System.Threading.Tasks;
using BB.Commands;
using BB.Controllers;
using BB.Features.Blast.Common.Events;
using BB.Features.Blast.Common.Factories;
using BB.Features.Blast.Common.Minigame.Popups;
using BB.Features.Blast.Common.Minigame.Popups.Views.Common;
using BB.Features.Blast.Common.Minigame.Views;
using BB.Features.ErrorHandling;
using BB.Features.Infra.Coordinators;
using BB.Features.Models;
using BB.Features.Models.Rewards;
using BB.Features.Resources;
using BB.Features.Rewards;
using BB.Features.Views.Components;
using BB.MonosyneExt;
using Monosyne;

namespace BB.Features.Blast.Common.Minigame.Win
{
    internal class BlastMinigameRewardWinController : BlastMinigameWinControllerBase
    {
        private readonly Parameters _parameters;

        private readonly IBlastPathResolver _pathResolver;
        private readonly IRewardsHandler _rewardsHandler;
        private readonly IMusicCoordinator _musicCoordinator;
        /// <summary>
        /// Fixed at construction. Example: eligibility mode on together with the last tutorial pick
        /// gives false, so no continue-play popup, yet the result is still KeepInGame.
        /// </summary>
        private readonly bool _isShowContinuePlayPopup;

        private IBlastContinuePlayPopupView _continuePlayWinView;

        public BlastMinigameRewardWinController(
            Parameters parameters,
            ICreateResourceCommand createResourceCommand,
            IErrorHandler errorHandler,
            IShowPopupCommand showPopupCommand,
            IBlastPathResolver pathResolver,
            IRewardsHandler rewardsHandler,
            IOverlayFactory overlayFactory,
            IMusicCoordinator musicCoordinator)
            : base(createResourceCommand, errorHandler, showPopupCommand, overlayFactory)
        {
            _parameters = parameters;
            _pathResolver = pathResolver;
            _rewardsHandler = rewardsHandler;
            _musicCoordinator = musicCoordinator;
            _isShowContinuePlayPopup = _parameters.IsEligibilityMode && !_parameters.IsLastTutorialPick;
        }

        protected override async Task PreparePopupsInFlowAsync()
        {
            if (_isShowContinuePlayPopup)
            {
                // The view path comes from the theme id alone; no resource info is applied to this
                // popup.
                _continuePlayWinView = await CreateViewInFlowAsync<IBlastContinuePlayPopupView>(
                    _pathResolver.ResolveContinuePlayViewPath(_parameters.ThemeId));
            }
            else
            {
                // no popups to show
            }

            // Runs on both branches, so a controller stopped before or during view creation ends
            // the flow here.
            ThrowIfControllerStoppedInFlow();
        }
        
        protected override async Task<BlastWinAction> ProcessPopupsInFlowAsync(IViewContext viewContext)
        {
            // The registration scope covers only reward handling and the stop check; it is
            // disposed before the continue-play popup appears.
            using (_musicCoordinator.RegisterUncontrolledPlayback())
            {
                await HandleRewardsAsync(viewContext);

                // Checked inside the using block, so a stop during reward handling aborts before
                // the popup, and the scope is still disposed when this throws.
                ThrowIfControllerStoppedInFlow();
            }

            if (_isShowContinuePlayPopup)
            {
                await ShowPopupInFlowAsync(_continuePlayWinView, viewContext);
            }
            else
            {
                // no popups to show, no actions needed
            }

            // Depends only on eligibility mode, not on whether the popup was shown.
            return _parameters.IsEligibilityMode ? BlastWinAction.KeepInGame : BlastWinAction.ExitGame;
        }

        private Task HandleRewardsAsync(IViewContext viewContext)
        {
            // Only rewards tagged with the BlastOutcome event that are not blast rewards pass; if
            // none match, an empty id array is handed on. Example: BlastOutcome coins plus a blast
            // reward yields just the coins' id.
            var rewardIds = _parameters.Rewards
                .Where(r => r.Event == RewardEvent.BlastOutcome && !r.IsBlastRewards())
                .Select(r => r.Id)
                .ToArray();
            
            // The controller passes itself to the handler, together with the save-up settings and
            // the current view context.
            return _rewardsHandler.HandleAsync(
                this,
                rewardIds,
                RewardsHandlerSettings.SaveUpRewardsHandlerSettings,
                viewContext);
        }

        protected override void DisposeViews()
        {
            // Null unless the continue-play popup was created.
            _continuePlayWinView.DisposeIfNotNull();
        }

        public class Parameters
        {
            public readonly int BlastId;
            public readonly int ThemeId;
            public readonly RewardModel[] RewardsViewModels;
            public readonly RewardModel[] Rewards;
            public readonly bool IsEligibilityMode;
            public readonly int EligibilityProgress;
            public readonly bool IsLastTutorialPick;
            public readonly ResourceInfoModel ResourceInfo;
            public readonly IBlastMinigamePopupView MinigamePopupView;
            public readonly BlastMinigameAnimationConfig MinigameConfig;

            public Parameters(
                int blastId,
                int themeId,
                RewardModel[] rewardsViewModels,
                RewardModel[] rewards,
                bool isEligibilityMode,
                int eligibilityProgress,
                bool isLastTutorialPick,
                ResourceInfoModel resourceInfo,
                IBlastMinigamePopupView minigamePopupView,
                BlastMinigameAnimationConfig minigameConfig)
            {
                BlastId = blastId;
                ThemeId = themeId;
                RewardsViewModels = rewardsViewModels;
                Rewards = rewards;
                IsEligibilityMode = isEligibilityMode;
                EligibilityProgress = eligibilityProgress;
                IsLastTutorialPick = isLastTutorialPick;
                ResourceInfo = resourceInfo;
                MinigamePopupView = minigamePopupView;
                MinigameConfig = minigameConfig;
            }
        }
    }
}
