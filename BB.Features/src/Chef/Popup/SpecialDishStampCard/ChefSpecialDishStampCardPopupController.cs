/*
 * Shows the special-dish stamp card popup. On start it loads the popup view behind a spinner
 * overlay, then attaches child controllers for the collection table, milestones and header, plus a
 * congratulation controller in milestone-completion mode. It then awaits ViewContext.ShowAsync and
 * completes with Unit. In the Cooking and MilestoneCompletion modes, a shown callback plays an
 * animation and closes the popup itself. Milestone completion also passes the milestone rewards to
 * the rewards handler, claims them and removes them from the displaying-rewards repository. The
 * close button can cancel that sequence through a dedicated token source and then handles the
 * rewards itself.
 */
using BB.Controllers;
using BB.Features.Chef.Common;
using BB.Features.Chef.Infrastructure.Analytics;
using BB.Features.Chef.Infrastructure.DisplayingRewardsRepository;
using BB.Features.Chef.Popup.SpecialDishStampCard.Animator;
using BB.Features.Chef.Popup.SpecialDishStampCard.CongratulationsPopup;
using BB.Features.Chef.Popup.SpecialDishStampCard.Header;
using BB.Features.Chef.Popup.SpecialDishStampCard.Milestones;
using BB.Features.Chef.Popup.SpecialDishStampCard.SpecialDishCollectionTable;
using BB.Features.Chef.Popup.SpecialDishStampCard.SpecialDishCollectionTable.Components;
using BB.Features.Chef.Popup.SpecialDishStampCard.SpecialDishCollectionTable.ViewModels;
using BB.Features.Chef.Popup.SpecialDishStampCard.SpecialDishCollectionTable.Views;
using BB.Features.Chef.Domain.Sessions;
using BB.Features.FeaturedSystem.Triggering;
using BB.Features.Infra.Coordinators;
using BB.Features.Rewards;
using BB.MonosyneExt;
using BB.Utils;
using Core;
using Core.Utils;
using Monosyne;
using System;
using System.Threading;
using System.Threading.Tasks;
using BB.Commands;

namespace BB.Features.Chef.Popup.SpecialDishStampCard
{
    internal class ChefSpecialDishStampCardPopupController : ControllerWithResultBase<Unit>
    {
        /// <summary>
        /// Carries the popup mode and the milestone info. The same instance is passed on to the
        /// table, milestones and congratulation child controllers. MilestoneCompletion is read
        /// without a null check by HandleRewardsAsync, so it has to be set whenever Mode is
        /// MilestoneCompletion.
        /// </summary>
        internal class Parameters
        {
            public Parameters(
                ChefSpecialDishStampCardPopupMode mode,
                ChefSpecialDishMilestoneCompletionInfo milestoneCompletion = null)
            {
                Mode = mode;
                MilestoneCompletion = milestoneCompletion;
            }

            public ChefSpecialDishStampCardPopupMode Mode { get; }
            public ChefSpecialDishMilestoneCompletionInfo MilestoneCompletion { get; }

            /// <summary>
            /// Default mode with no milestone info. In this mode the shown callback does nothing
            /// and closing grants no rewards.
            /// </summary>
            public static Parameters Default = new Parameters(ChefSpecialDishStampCardPopupMode.Default);
        }

        private readonly Parameters _parameters;
        private readonly Func<ChefShowingBehaviorFactory> _showingBehaviorFactory;
        private readonly ICreateControllerCommand _createControllerCommand;
        private readonly IFeaturedTriggeringSystem _featuredTriggeringSystem;
        private readonly IMusicCoordinator _musicCoordinator;
        private readonly IChefSpecialDishStampCardPopupViewFactory _viewFactory;
        private readonly IChefSpecialDishStampCardAnimator _stampCardAnimator;
        private readonly IChefAnalytics _chefAnalytics;
        private readonly ChefSession _chefSession;
        private readonly IRewardsHandler _rewardsHandler;
        private readonly IOverlayFactory _overlayFactory;
        private readonly IRewardsManager _rewardsManager;
        private readonly IChefDisplayingRewardsRepository _displayingRewardsRepository;

        private IChefSpecialDishStampCardPopup _popup;
        
        /// <summary>
        /// The close button cancels this source only in milestone-completion mode.
        /// ShowMilestoneCompletionAsync links it with StopToken, so either source ends the
        /// completion sequence. OnDispose disposes it.
        /// </summary>
        private readonly CancellationTokenSource _showCompletionCancellationTokenSource = new CancellationTokenSource();

        public ChefSpecialDishStampCardPopupController(Parameters parameters,
            Func<ChefShowingBehaviorFactory> showingBehaviorFactory,
            ICreateControllerCommand createControllerCommand,
            IFeaturedTriggeringSystem featuredTriggeringSystem,
            IMusicCoordinator musicCoordinator,
            IChefSpecialDishStampCardPopupViewFactory viewFactory,
            IChefSpecialDishStampCardAnimator stampCardAnimator,
            IChefAnalytics chefAnalytics,
            ChefSession chefSession,
            IRewardsHandler rewardsHandler,
            IOverlayFactory overlayFactory,
            IRewardsManager rewardsManager,
            IChefDisplayingRewardsRepository displayingRewardsRepository)
        {
            _parameters = parameters;
            _showingBehaviorFactory = showingBehaviorFactory;
            _createControllerCommand = createControllerCommand;
            _featuredTriggeringSystem = featuredTriggeringSystem;
            _musicCoordinator = musicCoordinator;
            _viewFactory = viewFactory;
            _stampCardAnimator = stampCardAnimator;
            _chefAnalytics = chefAnalytics;
            _chefSession = chefSession;
            _rewardsHandler = rewardsHandler;
            _overlayFactory = overlayFactory;
            _rewardsManager = rewardsManager;
            _displayingRewardsRepository = displayingRewardsRepository;
        }
        

        public override bool HasFastInitialization => true;

        protected override void OnInitialize()
        {
        }

        /// <summary>
        /// Runs as async void, so the controller reports its end only through Complete. The
        /// cancelled path and the normal path both call it.
        /// </summary>
        protected override async void OnStart()
        {
            IOperationResult<IChefSpecialDishStampCardPopup> popupResult;

            // The overlay is disposed as soon as the load await returns, whether it returned a
            // view or a cancellation.
            using (_overlayFactory.Show(ViewContext, OverlaySettings.SpinnerWithFadeOverlay))
            {
                popupResult = await _viewFactory.CreateChefSpecialDishStampCardPopupAsync(StopToken);
            }

            // The controller may have died while the view was loading. In that case, or if the
            // load was cancelled, any created view is disposed and the controller completes
            // without showing anything.
            if (popupResult.IsCancelled || IsControllerDead)
            {
                popupResult.DisposeIfCompleted();
                Complete(Unit.Nothing);
                return;
            }

            _popup = popupResult.Result;
            // Children are built before the handlers are attached and before showing, so the popup
            // content is filled when it appears.
            CreateChildControllers();

            _popup.CloseButtonClicked += OnCloseButtonClicked;
            _popup.VideoButtonClicked += OnVideoButtonClicked;

            // The predicate is false in Default mode, and PlayCookingAnimationAndCloseAsync
            // returns a completed task in that mode as well. Complete runs only after this await
            // returns.
            await ViewContext.ShowAsync(_popup, StopToken, _showingBehaviorFactory
                .Invoke()
                .WithShownCallback(PlayCookingAnimationAndCloseAsync, 
                    () => _parameters.Mode != ChefSpecialDishStampCardPopupMode.Default)
                .Create());

            Complete(Unit.Nothing);
        }

        /// <summary>
        /// _popup is still null if the stop came before the view finished loading, so the handlers
        /// are detached only when it exists.
        /// </summary>
        protected override void OnStop()
        {
            if (_popup != null)
            {
                _popup.CloseButtonClicked -= OnCloseButtonClicked;
                _popup.VideoButtonClicked -= OnVideoButtonClicked;
            }
        }

        /// <summary>
        /// _popup may be null when loading was cancelled, which is why the null-tolerant dispose is
        /// used.
        /// </summary>
        protected override void OnDispose()
        {
            _popup.DisposeIfNotNull();
            _showCompletionCancellationTokenSource.Dispose();
        }

        /// <summary>
        /// All children are parented to the popup content node. Every child except the header gets
        /// this controller's Parameters.
        /// </summary>
        private void CreateChildControllers()
        {
            var node = _popup.Content;

            _createControllerCommand
                .CreateAndAddController<ChefSpecialDishCollectionTableController, Parameters>(this, _parameters, canvas: node);

            _createControllerCommand
                .CreateAndAddController<ChefSpecialDishMilestonesController, Parameters>(this, _parameters, canvas: node);

            _createControllerCommand
                .CreateAndAddController<ChefSpecialDishHeaderController>(this, canvas: node);

            if (_parameters.Mode == ChefSpecialDishStampCardPopupMode.MilestoneCompletion)
            {
                _createControllerCommand
                    .CreateAndAddController<ChefSpecialDishMilestoneCongratulationController, Parameters>(
                        this,
                        _parameters,
                        canvas: node);
            }
        }

        /// <summary>
        /// The analytics event depends on whether the special dish is still available. In
        /// milestone-completion mode the running completion flow is cancelled and the rewards are
        /// handled here, so closing early still grants them.
        /// </summary>
        private async void OnCloseButtonClicked()
        {
            if (_chefSession.Restaurant.IsSpecialDishAvailable)
            {
                _chefAnalytics.SendChefSpecialDishStampCardPopupTimerExitClicked(_chefSession.Id);
            }
            else
            {
                _chefAnalytics.SendChefSpecialDishStampCardPopupCloseClicked(_chefSession.Id);
            }

            if (_parameters.Mode == ChefSpecialDishStampCardPopupMode.MilestoneCompletion)
            {
                _showCompletionCancellationTokenSource.Cancel();
                await HandleRewardsAsync();
            }

            // Reward handling awaits UI, so the controller may have stopped meanwhile. The popup
            // is closed only if it is still alive.
            if (IsControllerAlive)
            {
                _popup.DoClose(Unit.Nothing);
            }
        }

        /// <summary>
        /// While the triggered video runs, popup events are blocked and music is registered as
        /// uncontrolled playback. The using blocks release both when the trigger finishes or
        /// throws.
        /// </summary>
        private async void OnVideoButtonClicked()
        {
            _chefAnalytics.SendChefSpecialDishStampCardPopupVideoButtonClicked(_chefSession.Id);

            using (_popup.BlockEvents())
            using (_musicCoordinator.RegisterUncontrolledPlayback())
            {
                await _featuredTriggeringSystem.TriggerAsync(PredefinedTriggeringParams.ChefSpecialDishVideo, this);
            }
        }

        /// <summary>
        /// Called as the shown callback. Cooking and MilestoneCompletion each start their own
        /// sequence, and any other mode returns at once.
        /// </summary>
        private Task PlayCookingAnimationAndCloseAsync()
        {
            switch (_parameters.Mode)
            {
                case ChefSpecialDishStampCardPopupMode.Cooking:
                    return ShowCookingAnimationAsync();

                case ChefSpecialDishStampCardPopupMode.MilestoneCompletion:
                    return ShowMilestoneCompletionAsync();
                
                default:
                    return Task.CompletedTask;
            }
        }

        /// <summary>
        /// The animation gets StopToken. The popup is closed only if the controller survived the
        /// await.
        /// </summary>
        private async Task ShowCookingAnimationAsync()
        {
            await _stampCardAnimator.PlayCookingAnimationAsync(StopToken);

            if (IsControllerAlive)
            {
                _popup.DoClose(Unit.Nothing);
            }
        }
        
        /// <summary>
        /// The linked token is cancelled when either the close button's source or StopToken is
        /// cancelled. It is given both to the Flow and to the animation. The steps are chained in
        /// order: animation, reward handling, then closing the popup.
        /// </summary>
        private async Task ShowMilestoneCompletionAsync()
        {
            using (var linkedCts = CancellationTokenSource.CreateLinkedTokenSource(_showCompletionCancellationTokenSource.Token, StopToken))
            {
                await new Core.Utils.Flow(linkedCts.Token, nameof(ShowMilestoneCompletionAsync)).WithTask(() => _stampCardAnimator.PlayMilestoneCompletionAsync(linkedCts.Token))
                    .WithTask(HandleRewardsAsync)
                    .WithVoid(() => _popup.DoClose(Unit.Nothing))
                    .Run();
            }
        }

        /// <summary>
        /// Shows the rewards in a child view context first. Claiming them and removing them from
        /// the displaying repository happen only if the controller is still alive after that
        /// display.
        /// </summary>
        private async Task HandleRewardsAsync()
        {
            await ViewContext.ExecuteInChildAsync(vc => _rewardsHandler.HandleAsync(this, _parameters.MilestoneCompletion.ProcessesRewards, RewardsHandlerSettings.ChefRewardsHandlerSettings, vc));

            if (IsControllerAlive)
            {
                _rewardsManager.ClaimRewards(_parameters.MilestoneCompletion.ProcessesRewards);

                _displayingRewardsRepository.Remove(_parameters.MilestoneCompletion.DisplayingRewards);
            }
        }
    }
}
