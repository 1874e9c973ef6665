/*
 * Connects the milestone section of the stamp card popup to the chef session. On start it gives
 * the component the milestone and progress to show, and registers its animation methods on the
 * shared animation provider. It then creates one view per visible milestone, plus the completed
 * milestone in completion mode. In completion mode it also fills the milestone reward display.
 * Stop clears the provider entries and removes the view event handlers. Analytics calls carry the
 * session id and are sent on gift clicks, gift views, the reward display, and after the completion
 * animation.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using BB.Controllers;
using BB.Features.Chef.Domain.Sessions;
using BB.Features.Chef.Infrastructure.Analytics;
using BB.Features.Chef.Popup.SpecialDishStampCard.Animator;
using BB.Features.Chef.Popup.SpecialDishStampCard.Models;
using BB.Features.Models.Rewards;
using BB.Features.Rewards.Command;
using BB.Features.Utils;
using BB.Utils;
using Core;
using Monosyne.Scene.V3;

namespace BB.Features.Chef.Popup.SpecialDishStampCard.Milestones
{
    internal class ChefSpecialDishMilestonesController : ControllerBase
    {
        private readonly ChefSpecialDishStampCardPopupController.Parameters _parameters;
        private readonly Func<ContainerNode, IChefSpecialDishMilestonesComponent> _componentFactory;
        private readonly ChefSession _chefSession;
        private readonly IChefSpecialDishStampCardPopupViewFactory _viewFactory;
        private readonly IChefSpecialDishStampCardAnimationProvider _animationProvider;
        private readonly IChefAnalytics _chefAnalytics;
        private readonly List<IChefSpecialDishMilestoneView> _specialDishMilestoneViews = new List<IChefSpecialDishMilestoneView>();
        private readonly ISetupRewardsComponentCommand _setupRewardsComponentCommand;
        private IChefSpecialDishMilestonesComponent _component;

        public ChefSpecialDishMilestonesController(
            ChefSpecialDishStampCardPopupController.Parameters parameters,
            Func<ContainerNode, IChefSpecialDishMilestonesComponent> componentFactory,
            ChefSession chefSession,
            IChefSpecialDishStampCardPopupViewFactory viewFactory,
            IChefSpecialDishStampCardAnimationProvider animationProvider,
            IChefAnalytics chefAnalytics,
            ISetupRewardsComponentCommand setupRewardsComponentCommand)
        {
            _parameters = parameters;
            _componentFactory = componentFactory;
            _chefSession = chefSession;
            _viewFactory = viewFactory;
            _animationProvider = animationProvider;
            _chefAnalytics = chefAnalytics;
            _setupRewardsComponentCommand = setupRewardsComponentCommand;
        }

        public override bool HasFastInitialization => true;

        /// <summary>
        /// Read again on each access, so an animation started later uses the session's progress at
        /// that moment.
        /// </summary>
        private ChefSpecialDishMilestonesModel Model => _chefSession.SpecialDishStampCard.Milestones;

        private bool IsCompletionMode => _parameters.Mode == ChefSpecialDishStampCardPopupMode.MilestoneCompletion;

        protected override void OnInitialize()
        {
            _component = _componentFactory.Invoke(Canvas);
        }

        protected override async void OnStart()
        {
            // In completion mode the bar shows the milestone that was just completed; in other
            // modes it shows the session's current milestone.
            ChefSpecialDishMilestoneModel currentMilestone = IsCompletionMode
                ? _parameters.MilestoneCompletion.CompletedMilestone
                : Model.CurrentMilestone;

            if (currentMilestone != null)
            {
                const ChefSpecialDishStampCardPopupMode progressBarPopupMode = ChefSpecialDishStampCardPopupMode.ProgressBarIncrement;
                // ProgressBarIncrement shows the session progress as is, and every other mode
                // starts one lower. With progress 4, those modes show 3, and animating to
                // Model.CurrentProgress later fills the last step.
                int currentProgress = _parameters.Mode == progressBarPopupMode
                    ? Model.CurrentProgress
                    : Model.CurrentProgress - 1;
                _component.SetData(currentProgress, currentMilestone);
            }

            // The delegates are registered before the awaited view creation, so they are already
            // set while the views load.
            _animationProvider.PlayProgressBarAnimation = PlayCookingProgressAnimationAsync;
            _animationProvider.PlayProgressBarCompletionAnimation = PlayProgressBarCompletionAnimationAsync;
            _animationProvider.PlayMilestoneFlyingAnimation = PlayMilestoneFlyingAnimationAsync;
            _animationProvider.ShowMilestoneRewards = ShowMilestoneRewardsAsync;

            // OnStart is async void, so everything after this await runs after OnStart has
            // returned. The IsControllerAlive check covers the controller having stopped in the
            // meantime.
            await CreateMilestoneViewsAsync();

            if (IsCompletionMode && IsControllerAlive)
            {
                await SetupRewardsAsync();
            }
        }

        protected override void OnStop()
        {
            // Clearing the delegates unhooks this controller from the provider once it stops.
            _animationProvider.PlayProgressBarAnimation = null;
            _animationProvider.PlayProgressBarCompletionAnimation = null;
            _animationProvider.PlayMilestoneFlyingAnimation = null;
            _animationProvider.ShowMilestoneRewards = null;
            if (_specialDishMilestoneViews.Any())
            {
                // Removes the handlers that each view received in CreateAndAddMilestoneViewAsync.
                _specialDishMilestoneViews.ForEach(view =>
                {
                    view.MilestoneClicked -= SendInstrumentationForMilestoneClick;
                    view.GiftViewed -= SendInstrumentationForMilestoneGiftView;
                });
            }
        }

        protected override void OnDispose()
        {
        }

        private Task CreateMilestoneViewsAsync()
        {
            // The visible milestones are copied into a new list, so the insert below leaves the
            // model's list unchanged. In completion mode the completed milestone goes first.
            var milestones = new List<ChefSpecialDishMilestoneModel>(Model.VisibleMilestones);
            if (IsCompletionMode)
            {
                milestones.Insert(0, _parameters.MilestoneCompletion.CompletedMilestone);
            }

            // Views are created concurrently, and the returned task completes once all of them
            // finish. _specialDishMilestoneViews fills in completion order, while placement
            // follows each milestone's Id.
            return Task.WhenAll(milestones.Select(CreateAndAddMilestoneViewAsync));
        }

        private async Task CreateAndAddMilestoneViewAsync(ChefSpecialDishMilestoneModel milestone)
        {
            IOperationResult<IChefSpecialDishMilestoneView> result =
                await _viewFactory.CreateMilestoneViewAsync(milestone, StopToken);

            // A cancelled result, or one that arrives after the controller died, is disposed if it
            // completed and is not attached anywhere.
            if (result.IsCancelled || IsControllerDead)
            {
                result.DisposeIfCompleted();
                return;
            }

            IChefSpecialDishMilestoneView view = result.Result;
            view.MilestoneClicked += SendInstrumentationForMilestoneClick;
            view.GiftViewed += SendInstrumentationForMilestoneGiftView;
            _specialDishMilestoneViews.Add(view);
            // The milestone Id is used as the placeholder position, so Ids have to match the
            // layout's indexed placeholder keys.
            _component.AddMilestoneView(result.Result, milestone.Id);
        }

        private Task SetupRewardsAsync()
        {
            // Only completion mode calls this; the rewards shown come from the completion
            // parameters, not from the session.
            RewardModel[] rewards = _parameters.MilestoneCompletion.DisplayingRewards;
            return _setupRewardsComponentCommand.ExecuteAsync(_component.MilestoneRewardComponent, rewards, StopToken);
        }

        private Task PlayCookingProgressAnimationAsync()
        {
            return _component.PlayProgressBarAnimationAsync(Model.CurrentProgress, StopToken);
        }

        private async Task PlayProgressBarCompletionAnimationAsync()
        {
            // Highlights the view added under the completed milestone's Id. The analytics event is
            // sent only if the controller is still alive after the animation.
            await _component.PlayProgressBarCompletionAsync(Model.CurrentProgress, _parameters.MilestoneCompletion.CompletedMilestone.Id, StopToken);
            if (IsControllerAlive)
            {
                _chefAnalytics.SendChefSpecialDishStampCardPopupMovingToNextMilestonePopup(_chefSession.Id);
            }
        }

        private Task PlayMilestoneFlyingAnimationAsync()
        {
            // Flies the view registered under the completed milestone's Id, the same position used
            // by the highlight.
            return _component.PlayFlyingAnimationAsync(_parameters.MilestoneCompletion.CompletedMilestone.Id);
        }

        private Task ShowMilestoneRewardsAsync()
        {
            // The analytics event is sent before the reward animation starts, not after it
            // completes.
            _chefAnalytics.SendChefSpecialDishStampCardPopupMilestoneRewardShown(_chefSession.Id);
            return _component.ShowMilestoneRewardsAsync();
        }

        private void SendInstrumentationForMilestoneClick()
        {
            _chefAnalytics.SendChefSpecialDishStampCardPopupGiftClicked(_chefSession.Id);
        }

        private void SendInstrumentationForMilestoneGiftView()
        {
            _chefAnalytics.SendChefSpecialDishStampCardPopupGiftViewedImpression(_chefSession.Id);

        }
    }
}
