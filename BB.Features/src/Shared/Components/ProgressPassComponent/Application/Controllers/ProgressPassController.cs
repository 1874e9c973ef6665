/*
 * Shows the progress-pass popup. OnStart loads the pass, builds the popup view, fills it with
 * milestones, timer and final rewards, shows it, and then completes with Unit.Nothing. After each
 * await it checks whether the controller has died, and for the load and view creation whether they
 * were cancelled; if so, it cancels rather than going on. OnStop disposes the popup once it has
 * been stored. When the round should complete, the pass is advanced and the change animated only
 * once the popup is on screen.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using BB.Commands;
using BB.Controllers;
using BB.Features.Models.Rewards;
using BB.Features.Rewards.Command;
using BB.Features.Shared.Components.ProgressPassComponent.Application.Factories;
using BB.Features.Shared.Components.ProgressPassComponent.Application.Services;
using BB.Features.Shared.Components.ProgressPassComponent.Application.Views;
using BB.Features.Shared.Components.ProgressPassComponent.Domain.Model;
using BB.Features.Shared.Components.ProgressPassComponent.UI.ViewModels;
using BB.Features.Utils.Showing;
using BB.UI.ShowingBehavior;
using BB.Utils;
using Core;
using Monosyne;

namespace BB.Features.Shared.Components.ProgressPassComponent.Application.Controllers
{
    internal class ProgressPassController : ControllerWithResultBase
    {
        /// <summary>
        /// Inputs fixed at creation: the expiry time, used for the view and its countdown timer,
        /// and whether the active round should be completed when the popup appears.
        /// </summary>
        internal class Parameters
        {
            public readonly DateTime ExpirationTime;
            public readonly bool ShouldCompleteRound;

            public Parameters(DateTime expirationTime, bool shouldCompleteRound)
            {
                ExpirationTime = expirationTime;
                ShouldCompleteRound = shouldCompleteRound;
            }
        }

        private readonly Parameters _parameters;

        private readonly IProgressPassService _progressPassService;
        private readonly IProgressPassPopupViewFactory _progressPassPopupViewFactory;
        private readonly IShowPopupCommand _showPopupCommand;
        private readonly Func<ShowingBehaviorFactory> _showingBehaviorFactoryResolver;
        private readonly ISetupRewardsComponentCommand _setupRewardsComponentCommand;

        private ProgressPass _progressPass;
        private IProgressPassPopupView _popupView;

        public ProgressPassController(
            Parameters parameters,
            IProgressPassPopupViewFactory progressPassPopupViewFactory,
            IShowPopupCommand showPopupCommand,
            Func<ShowingBehaviorFactory> showingBehaviorFactoryResolver,
            IProgressPassService progressPassService,
            ISetupRewardsComponentCommand setupRewardsComponentCommand)
        {
            _progressPassPopupViewFactory = progressPassPopupViewFactory;
            _showPopupCommand = showPopupCommand;
            _showingBehaviorFactoryResolver = showingBehaviorFactoryResolver;
            _progressPassService = progressPassService;
            _setupRewardsComponentCommand = setupRewardsComponentCommand;
            _parameters = parameters;
        }

        public override bool HasFastInitialization => true;

        protected override void OnInitialize()
        {
        }

        protected override async void OnStart()
        {
            var result = await _progressPassService.GetAsync();

            // A cancelled load or a dead controller ends the flow before any view is created.
            if (result.IsCancelled || IsControllerDead)
            {
                Cancel();
                return;
            }

            _progressPass = result.Result;

            var viewResult = await CreateViewAsync();

            if (viewResult.IsCancelled || IsControllerDead)
            {
                // A view that finished creating after the controller died is disposed here, since
                // it was never stored in _popupView for OnStop to release.
                viewResult.DisposeIfCompleted();
                Cancel();
                return;
            }

            _popupView = viewResult.Result;

            await SetupViewAsync();

            // Setup awaits the rewards component, so the controller is checked again before the
            // popup is shown.
            if (IsControllerDead)
            {
                Cancel();
                return;
            }

            await ShowViewAsync();

            if (IsControllerDead)
            {
                Cancel();
                return;
            }

            Complete(Unit.Nothing);
        }

        protected override void OnStop()
        {
            if (_popupView != null)
            {
                // Setting the field to null means a later OnStop call does not dispose the view
                // twice.
                _popupView.Dispose();
                _popupView = null;
            }
        }

        protected override void OnDispose()
        {
        }

        private Task<IOperationResult<IProgressPassPopupView>> CreateViewAsync()
        {
            return _progressPassPopupViewFactory.CreateProgressPassPopupViewAsync(
                _parameters.ExpirationTime,
                _progressPass,
                _progressPass.AutoOpen,
                ViewContext,
                StopToken);
        }

        private Task SetupViewAsync()
        {
            // The last milestone is treated as the final one; Last throws
            // InvalidOperationException if the pass has no milestones.
            var tournamentMilestone = _progressPass.Milestones.Last();

            _popupView.ProgressPassComponent.CreateMilestones(new ProgressPassTableModel(_progressPass.Milestones));

            _popupView.ProgressPassComponent.Center(_parameters.ShouldCompleteRound);
            _popupView.TimerComponent.StartTimer(_parameters.ExpirationTime);
            _popupView.ProgressPassComponent.FinalMilestoneView.Setup(tournamentMilestone.FinalNumber);
            _popupView.ProgressPassComponent.CheckFinalMilestoneState();

            // MarketPromo rewards are left out of the rewards shown on the final milestone.
            var tournamentMilestoneRewards = tournamentMilestone.RewardsExcept(RewardType.MarketPromo);

            // The returned task finishes when the final milestone's rewards component is set up,
            // and OnStart awaits it before showing.
            return _setupRewardsComponentCommand.ExecuteAsync(
                _popupView.ProgressPassComponent.FinalMilestoneView.RewardsComponent,
                tournamentMilestoneRewards,
                StopToken);
        }

        private Task ShowViewAsync()
        {
            // ViewShownAsync is passed as the shown callback, so the round change runs only after
            // the popup is displayed.
            var showingBehavior = _showingBehaviorFactoryResolver()
                .WithShownCallback(ViewShownAsync)
                .Setup(SaveUpGame.Utils.SaveUpShowingBehaviorUtils.SetupMapPopupShowingBehavior)
                .Create();
            return _showPopupCommand.ShowPopupAsync(_popupView, ViewContext, StopToken, showingBehavior);
        }

        private Task ViewShownAsync()
        {
            if (_parameters.ShouldCompleteRound)
            {
                // Completing then activating happens after the view was set up from the earlier
                // state, and before RoundsWithStateTransitions is read for the animation.
                _progressPass.CompleteActiveRound();
                _progressPass.ActivateNextRound();
                return _popupView.ProgressPassComponent.AnimateStatusChangeAsync(
                    _progressPass.RoundsWithStateTransitions,
                    StopToken);
            }

            // Without round completion nothing is animated and the callback finishes at once.
            return Task.CompletedTask;
        }
    }
}
