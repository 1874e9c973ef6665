/*
 * Shows the chef tiers map popup and plays, in order, the progress steps for the pending chef
 * rewards once the popup appears. OnInitialize creates the popup view and loads its UI config.
 * OnStart then builds the step list and view model, subscribes to the popup's events and shows the
 * popup. If any step is a tier level-up, the level-up popup's resources are downloaded before
 * showing. When the popup reports it is shown, each step is animated and its reward collected, all
 * rewards of the three chef events are claimed, and the popup either closes itself or starts idle
 * animations. The config must be loaded before the step list is built, and the list must exist
 * before the popup is shown.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using BB.Assets;
using BB.Commands;
using BB.Controllers;
using BB.Features.Chef.Common;
using BB.Features.Chef.Domain.Sessions;
using BB.Features.Chef.External.TiersTablePopup;
using BB.Features.Chef.Infrastructure;
using BB.Features.Chef.Infrastructure.Analytics;
using BB.Features.Chef.Popup.Common;
using BB.Features.Chef.Popup.Infrastructure;
using BB.Features.Chef.Popup.Infrastructure.Navigation;
using BB.Features.Chef.Popup.Leaderboard.UnavailableTooltip;
using BB.Features.Chef.Popup.Main.CookingFlow.TierLevelUp;
using BB.Features.Chef.Popup.Main.TiersMapPopup.MidTierReward;
using BB.Features.Chef.Popup.Main.TiersMapPopup.TierLevelUp;
using BB.Features.Chef.Popup.Tutorial.Infrastructure;
using BB.Features.Communication;
using BB.Features.Models.Rewards;
using BB.Features.ResourceConfig;
using BB.Features.Rewards;
using BB.Features.User.Avatar;
using BB.Features.User.Avatar.Views;
using BB.UI.ShowingBehavior;
using Core;
using Monosyne.Scene.V3;
using Monosyne.Utils;

namespace BB.Features.Chef.Popup.Main.TiersMapPopup {
    /// <summary>
    /// Controller whose Unit result is set only after the shown popup's await in OnStart returns.
    /// </summary>
    internal class ChefTiersMapPopupController : ControllerWithResultBase<Monosyne.Unit> {
        private readonly ChefTiersMapPopupController.Parameters _parameters;
        private readonly IUiFactory _uiFactory;
        private readonly IChefResourcesPathResolver _chefResourcesPathResolver;
        private readonly ChefSession _chefSession;
        private readonly IUserAvatarViewModelFactory _userAvatarViewModelFactory;
        private readonly GameSession _gameSession;
        private readonly IShowPopupCommand _showPopupCommand;
        private readonly IOpenChefTiersTablePopupCommand _tiersTablePopupCommand;
        private readonly IOverlayFactory _overlayFactory;
        private readonly IRewardsManager _rewardsManager;
        private readonly IResourceConfigLoader _configLoader;
        private readonly Func<IViewContext, IChefMidTierGiftCollectRewardAnimator> _collectMidTierRewardAnimatorFactory;
        private readonly Func<ContainerNode, IChefTiersMapMidTierCollectGiftRewardComponent> _collectGiftRewardComponentFactory;
        private readonly IChefAnalytics _chefAnalytics;
        private readonly IChefBackButtonLocker _chefBackButtonLocker;
        private readonly IMidTierCollectRewardHandler _midTierCollectRewardHandler;
        private readonly ITierLevelUpRewardHandler _levelUpHandler;
        private readonly IChefTutorialStepsHolder _tutorialStepsHolder;
        private readonly ChefSettings _chefSettings;
        private readonly IShowLeaderBoardUnavailableTooltipCommand _showLeaderBoardUnavailableTooltipCommand;
        private readonly IChefNavigationService _navigationService;
        private readonly Func<ChefShowingBehaviorFactory> _showingBehaviorFactory;
        private readonly IOpenChefTierLevelUpPopupCommand _openChefTierLevelUpPopupCommand;
        private readonly IDownloadChefTierLevelUpPopupCommand _downloadChefTierLevelUpPopupCommand;
        private readonly IOpenChefTiersTablePopupCommand _openChefTiersTablePopupCommand;
        /// <summary>
        /// Created in OnInitialize and disposed in OnDispose; every other method assumes it exists.
        /// </summary>
        private IChefTiersMapPopup _popup;
        private ChefTiersMapPopupViewModel _viewModel;
        /// <summary>
        /// Loaded in OnInitialize; CreateAnimationSequence and SetupPopup read
        /// ProgressLastTierPercent and PostProgressAnimationDelayMs from it.
        /// </summary>
        private ChefTiersMapPopupUiConfig _uiConfig;
        /// <summary>
        /// Built once in SetupPopup and empty when no matching rewards are pending; it stays null
        /// until OnStart runs, and ShowPopupAsync and OnPopupShowed read it.
        /// </summary>
        private IReadOnlyList<TierProgressModelBase> _animationSequence;

        public ChefTiersMapPopupController(ChefTiersMapPopupController.Parameters parameters,
            IUiFactory uiFactory,
            IChefResourcesPathResolver chefResourcesPathResolver,
            ChefSession chefSession,
            IUserAvatarViewModelFactory userAvatarViewModelFactory,
            GameSession gameSession,
            IShowPopupCommand showPopupCommand,
            IOpenChefTiersTablePopupCommand tiersTablePopupCommand,
            IOverlayFactory overlayFactory,
            IRewardsManager rewardsManager,
            IResourceConfigLoader configLoader,
            Func<IViewContext, IChefMidTierGiftCollectRewardAnimator> collectMidTierRewardAnimatorFactory,
            Func<ContainerNode, IChefTiersMapMidTierCollectGiftRewardComponent> collectGiftRewardComponentFactory,
            IChefAnalytics chefAnalytics,
            IChefBackButtonLocker chefBackButtonLocker,
            IMidTierCollectRewardHandler midTierCollectRewardHandler,
            ITierLevelUpRewardHandler levelUpHandler,
            IChefTutorialStepsHolder tutorialStepsHolder,
            ChefSettings chefSettings,
            IShowLeaderBoardUnavailableTooltipCommand showLeaderBoardUnavailableTooltipCommand,
            IChefNavigationService navigationService,
            Func<ChefShowingBehaviorFactory> showingBehaviorFactory,
            IOpenChefTierLevelUpPopupCommand openChefTierLevelUpPopupCommand,
            IDownloadChefTierLevelUpPopupCommand downloadChefTierLevelUpPopupCommand,
            IOpenChefTiersTablePopupCommand openChefTiersTablePopupCommand) {
            this._parameters = parameters;
            this._uiFactory = uiFactory;
            this._chefResourcesPathResolver = chefResourcesPathResolver;
            this._chefSession = chefSession;
            this._userAvatarViewModelFactory = userAvatarViewModelFactory;
            this._gameSession = gameSession;
            this._showPopupCommand = showPopupCommand;
            this._tiersTablePopupCommand = tiersTablePopupCommand;
            this._overlayFactory = overlayFactory;
            this._rewardsManager = rewardsManager;
            this._configLoader = configLoader;
            this._collectMidTierRewardAnimatorFactory = collectMidTierRewardAnimatorFactory;
            this._collectGiftRewardComponentFactory = collectGiftRewardComponentFactory;
            this._chefAnalytics = chefAnalytics;
            this._chefBackButtonLocker = chefBackButtonLocker;
            this._midTierCollectRewardHandler = midTierCollectRewardHandler;
            this._levelUpHandler = levelUpHandler;
            this._tutorialStepsHolder = tutorialStepsHolder;
            this._chefSettings = chefSettings;
            this._showLeaderBoardUnavailableTooltipCommand = showLeaderBoardUnavailableTooltipCommand;
            this._navigationService = navigationService;
            this._showingBehaviorFactory = showingBehaviorFactory;
            this._openChefTierLevelUpPopupCommand = openChefTierLevelUpPopupCommand;
            this._downloadChefTierLevelUpPopupCommand = downloadChefTierLevelUpPopupCommand;
            this._openChefTiersTablePopupCommand = openChefTiersTablePopupCommand;
        }

        /// <summary>
        /// Read-only access to the steps built in SetupPopup; ShowPopupAsync reads it through this
        /// property.
        /// </summary>
        protected IReadOnlyList<TierProgressModelBase> AnimationSequence {
            get => this._animationSequence;
        }

        /// <summary>
        /// Every resource path comes from the current chef session id, so the page content, item
        /// templates and config all belong to the same session.
        /// </summary>
        protected override void OnInitialize() {
            this._popup = this._uiFactory.Create<IChefTiersMapPopup>(
                this._chefResourcesPathResolver.GetPageContentPath(this._chefSession.Id,
                    ChefPage.TiersMap), true);
            this._uiConfig = this._configLoader.GetConfig<ChefTiersMapPopupUiConfig>(
                this._chefResourcesPathResolver.GetTiersPopupConfigPath(this._chefSession.Id));
            this._popup.Initialize(this._chefResourcesPathResolver.GetTiersPopupContentItemPath(this._chefSession.Id),
                this._chefResourcesPathResolver.GetTiersPopupBenefitItemPath(this._chefSession.Id),
                this._chefResourcesPathResolver.GetTiersPopupTierItemPath(this._chefSession.Id),
                this._chefResourcesPathResolver.GetTiersPopupUserAvatarPath(this._chefSession.Id),
                this._uiConfig);
        }

        /// <summary>
        /// SetupPopup must run before the subscriptions and the show, because OnPopupShowed and
        /// ShowPopupAsync read the sequence and view model it creates. The close analytics event
        /// and Complete run only after ShowPopupAsync returns.
        /// </summary>
        protected override async void OnStart() {
            this.SetupPopup();
            this._popup.TierButtonClicked += new Action<int>(this.OnTierButtonClicked);
            this._popup.InfoButtonClicked += new Action(this.OnInfoButtonClicked);
            this._popup.LeaderboardButtonClicked += new Action(this.OnLeaderBoardButtonClicked);
            this._popup.PopupShowed += new Action(this.OnPopupShowed);
            await this.ShowPopupAsync();
            this._chefAnalytics.SendCloseTiersMapPopupButtonClicked(this._chefSession.Id);
            this.Complete(Monosyne.Unit.Nothing);
        }

        /// <summary>
        /// Removing new delegates built from the same method groups detaches the handlers attached
        /// in OnStart, because such delegates compare equal by target and method.
        /// </summary>
        protected override void OnStop() {
            this._popup.TierButtonClicked -= new Action<int>(this.OnTierButtonClicked);
            this._popup.InfoButtonClicked -= new Action(this.OnInfoButtonClicked);
            this._popup.LeaderboardButtonClicked -= new Action(this.OnLeaderBoardButtonClicked);
            this._popup.PopupShowed -= new Action(this.OnPopupShowed);
        }

        /// <summary>
        /// Releases the popup view created in OnInitialize.
        /// </summary>
        protected override void OnDispose() {
            this._popup.Dispose();
        }

        private async Task ShowPopupAsync() {
            // The level-up popup is needed only when a level-up step will run, so its download is
            // skipped otherwise.
            if (AnimationSequence.Any(a => a is TierLevelUpProgressModel)) {
                // The child view context exists only for the download and is disposed once it
                // ends.
                using (IViewContext childViewContext = this.ViewContext.CreateChild()) {
                    await this._downloadChefTierLevelUpPopupCommand.ExecuteAsync(this._chefSession.Id,
                        childViewContext, this.StopToken);
                }

                // The controller may have been stopped during the download; showing the popup then
                // is skipped.
                if (this.IsControllerDead) {
                    return;
                }
            }

            await this._showPopupCommand.ShowPopupAsync<Monosyne.Unit>((ControllerBase) this,
                (IContentViewWithResult<Monosyne.Unit>) this._popup, this.GetShowingBehavior());
        }

        /// <summary>
        /// Animates the level-up on the map first, then opens the level-up popup and after it the
        /// tiers table, passing -1 as the tier id as the info button does. Both popups share one
        /// child view context, which is disposed after both have finished.
        /// </summary>
        private async Task AnimateTierLevelUpAsync(TierLevelUpProgressModel model) {
            await this._popup.AnimateTierLevelUpAsync(model);
            using (IViewContext childViewContext = this.ViewContext.CreateChild()) {
                await this._openChefTierLevelUpPopupCommand.ExecuteAsync(this, childViewContext,
                    model.Reward);
                await this._openChefTiersTablePopupCommand.ExecuteAsync(this, this._chefSession.Id,
                    childViewContext, -1);
            }
        }

        /// <summary>
        /// Sends the tier benefit analytics event, then opens the tiers table for the clicked tier
        /// id inside a child view context that lives only as long as that popup.
        /// </summary>
        private async void OnTierButtonClicked(int tierId) {
            this._chefAnalytics.SendTierBenefitClicked(this._chefSession.Id, tierId);
            using (var viewContext = this.ViewContext.CreateChild()) {
                await this._openChefTiersTablePopupCommand.ExecuteAsync(
                    this, this._chefSession.Id, viewContext, tierId);
            }
        }

        /// <summary>
        /// The two options are OR-ed onto whatever the factory's behavior already sets. This popup
        /// hides other views while it is shown and shows them again when it hides.
        /// </summary>
        private IShowingBehavior GetShowingBehavior() {
            return (IShowingBehavior) this._showingBehaviorFactory.Invoke()
                .Setup((Action<GenericShowingBehavior>) (b => {
                    b.ShowOptions |= ShowingBehaviorOptions.HideOthers;
                    b.HideOptions |= ShowingBehaviorOptions.ShowOthers;
                })).Create();
        }

        /// <summary>
        /// Sends the benefits table analytics event before opening the tiers table.
        /// </summary>
        private async void OnInfoButtonClicked() {
            this._chefAnalytics.SendTiersBenefitsTableButtonClicked(this._chefSession.Id);
            await this.ShowTiersBenefitsPopupAsync();
        }

        /// <summary>
        /// Runs only when there is at least one step. The controller may die during the animations,
        /// so the dead check comes before the popup is touched. A true result closes the popup with
        /// Unit.Nothing; otherwise the idle animations start.
        /// </summary>
        private async void OnPopupShowed() {
            bool forceCloseResult = false;
            if (this._animationSequence.Any())
                forceCloseResult = await this.RunAnimationsAsync();
            if (this.IsControllerDead)
                return;
            if (forceCloseResult)
                (this._popup as IContentViewWithResult<Monosyne.Unit>).DoClose(Monosyne.Unit.Nothing);
            else
                this._popup.TriggerIdleAnimations();
        }

        /// <summary>
        /// Runs the steps one at a time in list order. Mid-tier gifts and plain progress lock the
        /// back button, while level-ups cover the view with an invisible overlay instead. A step of
        /// any other type is skipped. Each wrapper sends Started when entered and Finished when
        /// disposed, and `continue` disposes it too. Returns true to force a close.
        /// </summary>
        private async Task<bool> RunAnimationsAsync() {
            var forceClosePopup = false;
            var levelUpAnimated = this._animationSequence.Any(m => m is TierLevelUpProgressModel);
            foreach (var progressModel in this._animationSequence) {
                var flow = progressModel as MidTierGiftProgressModel;
                if (flow != null) {
                    using (this.WrapFlowWithAnalytics(ChefFlow.GettingMidTierReward))
                    using (this._chefBackButtonLocker.Lock()) {
                        // isLastReward is true only when this step is the last entry in the
                        // sequence.
                        var pickedNow = await this.RunCollectMidTierGiftAsync(flow,
                            progressModel == this._animationSequence.Last());
                        if (pickedNow == MidTierRewardPopupResult.PickNow)
                            forceClosePopup = true;

                        // Returning here skips the reward claims below.
                        if (this.IsControllerDead)
                            return false;
                        continue;
                    }
                }

                var levelUpModel = progressModel as TierLevelUpProgressModel;
                if (levelUpModel != null) {
                    using (this.WrapFlowWithAnalytics(ChefFlow.UnlockingNextTierBenefits))
                    using (this._overlayFactory.Show(this.ViewContext, OverlaySettings.InvisibleOverlay)) {
                        var result = await this.RunTierLevelUpAsync(levelUpModel);
                        if (result == TierLevelUpHandlerResult.ClosePopup)
                            forceClosePopup = true;
                        continue;
                    }
                }

                var tierProgressModel = progressModel as TierProgressModel;
                if (tierProgressModel != null) {
                    using (this.WrapFlowWithAnalytics(ChefFlow.GettingProgressReward))
                    using (this._chefBackButtonLocker.Lock()) {
                        await this._popup.AnimateTierProgressAsync(tierProgressModel);
                        continue;
                    }
                }
            }

            // Claims run once, after every step, including gifts whose view was not found.
            this._rewardsManager.ClaimAll(RewardEvent.ChefTierLevelUp);
            this._rewardsManager.ClaimAll(RewardEvent.ChefMidTierGift);
            this._rewardsManager.ClaimAll(RewardEvent.ChefTierProgress);
            if (forceClosePopup) {
                return true;
            }

            // With no forced close, the popup closes by itself only when no level-up ran and
            // either a cooking flow is in progress or the first step is plain progress. For
            // example, a sequence holding only a TierProgressModel returns true and closes. A
            // single gift outside a cooking flow returns false and keeps the map idle.
            return !levelUpAnimated &&
                   (this._chefSession.IsCookingFlowInProgress || this._animationSequence[0] is TierProgressModel);
        }

        /// <summary>
        /// This level-up's reward is claimed right after its animation and popups. The handler then
        /// decides the result, and ClosePopup forces the map to close after all steps.
        /// </summary>
        private async Task<TierLevelUpHandlerResult> RunTierLevelUpAsync(TierLevelUpProgressModel model) {
            await AnimateTierLevelUpAsync(model);
            this._rewardsManager.ClaimRewards(new[] { model.Reward });
            return await this._levelUpHandler.HandleAsync(this, model.Reward);
        }

        /// <summary>
        /// Scrolls to the last completed tier, then animates the gift only if the popup can supply
        /// its view. Without that view the reward is neither animated nor handed to the collect
        /// handler, and the method returns Unknown.
        /// </summary>
        private async Task<MidTierRewardPopupResult> RunCollectMidTierGiftAsync(MidTierGiftProgressModel model,
            bool isLastReward) {
            this._popup.ScrollToTier(this._viewModel.LastCompletedTierIndex);
            if (this._popup.TryGetMidTierGiftViewToAnimate(model, out IChefTiersMapMidTierGiftView mainMidTierView)) {
                using (var collectRewardComponent = this._collectGiftRewardComponentFactory.Invoke(
                    this._popup.Content)) {
                    using (var animator = this._collectMidTierRewardAnimatorFactory.Invoke(this.ViewContext)) {
                        animator.Setup(this._uiConfig, collectRewardComponent, mainMidTierView, 
                            model.Reward, this._viewModel.CurrentTierViewModel.Tier.Id, isLastReward);
                        await this._popup.AnimateMidTierProgressAsync(model);

                        // The result wait is started before StartCollectAsync and awaited after
                        // it, so the popup's answer is awaited while the collect animation starts.
                        var popupResultTask = animator.WaitForPopupResultAsync();
                        await animator.StartCollectAsync();
                        var popupResult = await popupResultTask;
                        this.SendChefFlowNotice(ChefFlow.GettingMidTierReward, ChefFlowAction.ButtonClicked);
                        await animator.CollectAsync(this.StopToken);
                        // If the controller died during collection, the handler is never called
                        // and Unknown is returned.
                        if (this.IsControllerDead) {
                            return MidTierRewardPopupResult.Unknown;
                        }

                        await this._midTierCollectRewardHandler.CollectMidTierRewardAsync(this, model.Reward,
                            popupResult);
                        await animator.EndCollectAsync();
                        // Reverses the IsCollected = false set in SetupPopup, so the gift now
                        // shows as collected.
                        this._viewModel.GetGiftModel(model).IsCollected = true;

                        return popupResult;
                    }
                }
            }

            // the mid-tier gift view wasn't found -> skip its animation
            return MidTierRewardPopupResult.Unknown;
        }

        /// <summary>
        /// Intended for a using block: Started is sent now and Finished when the returned object is
        /// disposed, even if the block exits through continue or return.
        /// </summary>
        private IDisposable WrapFlowWithAnalytics(ChefFlow flow) {
            this.SendChefFlowNotice(flow, ChefFlowAction.Started);
            return new DisposableSource(() =>
                this.SendChefFlowNotice(flow, ChefFlowAction.Finished));
        }

        /// <summary>
        /// The user's tier id is read at send time, so Started and Finished carry whatever tier the
        /// session holds at each moment.
        /// </summary>
        private void SendChefFlowNotice(ChefFlow flow, ChefFlowAction action) {
            this._chefAnalytics.SendChefFlowNotice(this._chefSession.Id, flow, action,
                $"tierId: {this._chefSession.UserTier.Id}");
        }

        private async Task ShowTiersBenefitsPopupAsync() {
            using (IViewContext childViewContext = this.ViewContext.CreateChild()) {
                await this._tiersTablePopupCommand.ExecuteAsync(this, this._chefSession.Id,
                    childViewContext, -1);
            }
        }

        /// <summary>
        /// With steps present, the view model starts from the first step's start progress and
        /// points, so the map shows the old state and the animations bring it up to date. Every
        /// gift in the sequence is first marked uncollected. With no steps, the map shows the
        /// current state, but progress starts at 0 while tutorial steps exist. The leaderboard is
        /// enabled only when settings allow it and no tutorial steps exist.
        /// </summary>
        private void SetupPopup() {
            var avatar = this._userAvatarViewModelFactory.Create(this._gameSession.UserProfile.Avatar, -1);
            this._animationSequence = CreateAnimationSequence();
            if (this._animationSequence.Count > 0) {
                this._viewModel = new ChefTiersMapPopupViewModel(
                    avatar,
                    this._parameters.TiersMapModel,
                    this._animationSequence[0].StartProgress,
                    this._animationSequence[0].StartPoints,
                    this._uiConfig.ProgressLastTierPercent,
                    this._chefSettings.ChefLeaderBoardEnabled && !this._tutorialStepsHolder.HasSteps);
                foreach (var giftProgressModel in this._animationSequence.OfType<MidTierGiftProgressModel>()) {
                    this._viewModel.GetGiftModel(giftProgressModel).IsCollected = false;
                }

                // The extra dish reward animation is requested only outside the tutorial, when a
                // step is a dish multiplier or a level-up raises the extra dish percent. For
                // example, a previous 10 below a current 15 requests it.
                if (!this._tutorialStepsHolder.HasSteps) {
                    if (this._animationSequence.Any(m => m.Reward.Type == RewardType.DishRewardMultiplier) ||
                        this._animationSequence.Any(m =>
                            m.Reward.Type == RewardType.ChefTierLevelUp &&
                            (double) m.Reward.Options.ChefTierLevelUpOptions.PreviousExtraDishReward.Percent <
                            (double) this._chefSession.UserTier.ExtraDishReward.Percent)) {
                        this._chefSession.ExtraDishRewardAnimationRequested = true;
                    }
                }
            }
            else {
                this._viewModel = new ChefTiersMapPopupViewModel(
                    avatar,
                    this._parameters.TiersMapModel,
                    this._tutorialStepsHolder.HasSteps ? 0.0f : this._parameters.TiersMapModel.CurrentTierProgress,
                    this._parameters.TiersMapModel.PointsAmount,
                    this._uiConfig.ProgressLastTierPercent,
                    this._chefSettings.ChefLeaderBoardEnabled && !this._tutorialStepsHolder.HasSteps);
            }

            this._popup.Setup(this._viewModel);
        }

        /// <summary>
        /// Two modes. Pending gift and level-up rewards become a chain of steps sorted by required
        /// points, each starting where the previous one ended. The chain begins from the first
        /// reward's previous progress and points. Without such rewards, at most one plain progress
        /// step is built. If no reward matches at all, the list is empty.
        /// </summary>
        private IReadOnlyList<TierProgressModelBase> CreateAnimationSequence() {
            var animationSequence = new List<TierProgressModelBase>();
            var rewards = (this._rewardsManager.List()
                .Where(m => m.IsChefMidTierGift() || m.IsChefTierLevelUp())).OrderBy(
                m => m.Options.ChefTierProgress.RequiredTierPoints).ToArray();
            var tiersMap = this._parameters.TiersMapModel;
            // Example: a gift at 100 points, then a level-up at 200, with the map at 250. The gift
            // step runs from the first reward's previous values to 100 at the gift's position. The
            // level-up step runs from there to 250 at the map's current progress.
            if (((IEnumerable<RewardModel>) rewards).Any<RewardModel>()) {
                var chefMidTierGifts = tiersMap.Tiers.SelectMany(t => t.MidTierGifts).ToArray();
                float previousTierProgress = rewards[0].Options.ChefTierProgress.PreviousTierProgress;
                int previousTierPoints = rewards[0].Options.ChefTierProgress.PreviousTierPoints;
                int lastIndex = rewards.Length - 1;
                for (int index = 0; index < rewards.Length; ++index) {
                    var model = rewards[index];
                    var rewardRequiredPoints = model.Options.ChefTierProgress.RequiredTierPoints;
                    var currentTierProgress = 0.0f;
                    int currentTierPoints;
                    if (model.IsChefMidTierGift()) {
                        // Gifts from all tiers are searched by exact points amount, and the first
                        // match wins. No match throws, which aborts the popup setup.
                        var midTierGiftModel = chefMidTierGifts.FirstOrDefault(g => g.PointsAmount == rewardRequiredPoints);
                        if (midTierGiftModel != null) {
                            // Intermediate steps stop exactly at the gift, while the last step
                            // ends at the map's current state.
                            if (index != lastIndex) {
                                currentTierPoints = midTierGiftModel.PointsAmount;
                                currentTierProgress = midTierGiftModel.Position;
                            } else {
                                currentTierPoints = tiersMap.PointsAmount;
                                currentTierProgress = tiersMap.CurrentTierProgress;
                            }

                            // A gift that contains a pantry pass is replaced by that nested pantry
                            // pass reward, so the step, its animation and its collection use the
                            // inner reward.
                            if (model.ContainsPantryPass()) {
                                model = model.Options.Rewards.First(r => r.IsPantryPass());
                            }

                            animationSequence.Add(new MidTierGiftProgressModel(model, previousTierProgress,
                                currentTierProgress, previousTierPoints, currentTierPoints));
                        }
                        else {
                            throw new AppException(string.Format(
                                "{0} - No corresponding mid-tier gift was found at {1} tier points.",
                                (object) nameof(ChefTiersMapPopupController), (object) rewardRequiredPoints));
                        }
                    }
                    else {
                        // A level-up matches the tier whose points target equals the required
                        // points. An intermediate level-up ends at progress 0, the start of the
                        // next tier.
                        var chefTierModel = tiersMap.Tiers.FirstOrDefault(t => t.PointsTarget == rewardRequiredPoints);
                        if (chefTierModel != null) {
                            if (index != lastIndex) {
                                currentTierPoints = chefTierModel.PointsTarget;
                                currentTierProgress = 0.0f;
                            } else {
                                currentTierPoints = tiersMap.PointsAmount;
                                double progress;
                                // When the last step reaches the final tier, the config's
                                // last-tier percent is used instead of the map's own progress.
                                if (chefTierModel == tiersMap.Tiers.Last())
                                    progress = (double) this._uiConfig.ProgressLastTierPercent;
                                else
                                    progress = tiersMap.CurrentTierProgress;
                                currentTierProgress = (float) progress;
                            }

                            animationSequence.Add(new TierLevelUpProgressModel(chefTierModel, model,
                                previousTierProgress, currentTierProgress, previousTierPoints, currentTierPoints));
                        }
                        else {
                            throw new AppException(string.Format(
                                "{0} - No corresponding tier level was found at {1} tier points.",
                                (object) nameof(ChefTiersMapPopupController), (object) rewardRequiredPoints));
                        }
                    }

                    // Carries this step's end values forward as the next step's start.
                    previousTierPoints = currentTierPoints;
                    previousTierProgress = currentTierProgress;
                }
            }
            else {
                // Only the progress reward with the smallest previous points is used; any others
                // get no step of their own.
                var tierProgressModel = this._rewardsManager.List().Where(m => m.IsChefTierProgress())
                    .OrderBy(m => m.Options.ChefTierProgress.PreviousTierPoints).FirstOrDefault();
                if (tierProgressModel != null) {
                    float startProgress, endProgress;
                    // Below the final tier's target, the bar animates from the reward's previous
                    // progress to the current progress. At or past it, both ends are pinned to the
                    // last-tier percent, so only the points change.
                    if ((double) tiersMap.PointsAmount <
                        (double) tiersMap.Tiers.Last().PointsTarget) {
                        startProgress = tierProgressModel.Options.ChefTierProgress.PreviousTierProgress;
                        endProgress = tiersMap.CurrentTierProgress;
                    }
                    else {
                        startProgress = this._uiConfig.ProgressLastTierPercent;
                        endProgress = this._uiConfig.ProgressLastTierPercent;
                    }

                    animationSequence.Add(new TierProgressModel(tierProgressModel, startProgress,
                        endProgress, tierProgressModel.Options.ChefTierProgress.PreviousTierPoints,
                        tiersMap.PointsAmount, this._uiConfig.PostProgressAnimationDelayMs));
                }
            }

            return animationSequence;
        }

        /// <summary>
        /// The leaderboard opens when settings enable it; otherwise a tooltip is shown, and its
        /// task is not awaited.
        /// </summary>
        private void OnLeaderBoardButtonClicked() {
            if (this._chefSettings.ChefLeaderBoardEnabled) {
                this._navigationService.NavigateToPage(ChefPage.Leaderboard);
            }
            else {
                this._showLeaderBoardUnavailableTooltipCommand.ExecuteAsync(this.ViewContext, this.StopToken);
            }
        }

        /// <summary>
        /// Input supplied to the controller; its tiers map model feeds both the view model and the
        /// step list.
        /// </summary>
        internal sealed class Parameters {
            public readonly Chef.Domain.Models.ChefTiersMapModel TiersMapModel;
            public readonly ChefTiersMapShowingMode ShowingMode;

            public Parameters(Chef.Domain.Models.ChefTiersMapModel tiersMapModel, ChefTiersMapShowingMode showingMode) {
                this.TiersMapModel = tiersMapModel;
                this.ShowingMode = showingMode;
            }
        }
    }
}
