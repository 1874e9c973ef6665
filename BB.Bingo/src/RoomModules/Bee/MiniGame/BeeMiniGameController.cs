using System.Linq;
using System.Threading.Tasks;
using BB.Bingo.RoomModules.Bee.Common;
using BB.Bingo.RoomModules.Bee.Common.Models;
using BB.Bingo.RoomModules.Bee.MiniGame.Purchase;
using BB.Bingo.RoomModules.Bee.MiniGame.Views;
using BB.Bingo.RoomModules.Bee.ScrollableMap;
using BB.Commands;
using BB.Controllers;
using BB.UI.ShowingBehavior;
using Unit = Monosyne.Unit;

namespace BB.Bingo.RoomModules.Bee.MiniGame
{
    /// <summary>
    /// Plays one round's outcome of the bee: after an optional tutorial, a round with a bingo moves
    /// the bee up the map and pays the milestones it passes (the final one is the big win); a round
    /// without one costs a life, and the last life makes the bee fall back to its milestone's start
    /// with its lives replenished (bought ones if the player buys them). Completes with
    /// Unit.Nothing whether it finished or was stopped.
    /// </summary>
    internal class BeeMiniGameController : ControllerWithResultBase<Unit>
    {
        private readonly BeeMiniGameModel _model;
        private readonly IBeeMiniGameView _view;
        private readonly BeeConfig _config;
        private readonly IBeeAnimator _animator;
        private readonly IBeeViewsFactory _viewsFactory;
        private readonly IShowPopupCommand _showPopupCommand;
        private readonly ICreateControllerCommand _createControllerCommand;

        public BeeMiniGameController(Parameters parameters,
            IBeeAnimator animator,
            IBeeViewsFactory viewsFactory,
            IShowPopupCommand showPopupCommand,
            ICreateControllerCommand createControllerCommand)
        {
            _model = parameters.MiniGameModel;
            _view = parameters.MiniGameView;
            _config = parameters.Config;
            _animator = animator;
            _viewsFactory = viewsFactory;
            _showPopupCommand = showPopupCommand;
            _createControllerCommand = createControllerCommand;
        }

        public override bool HasFastInitialization => true;

        private IBeeScrollableMapComponent Map => _view.MapComponent;

        protected override void OnInitialize()
        {
        }

        protected override async void OnStart()
        {
            if (_model.IsTutorialShouldBeShowed)
            {
                await ShowTutorialPopupAsync();
            }

            if (IsControllerAlive)
            {
                await PlayRoundAsync();
            }

            Complete(Unit.Nothing);
        }

        protected override void OnStop()
        {
        }

        protected override void OnDispose()
        {
        }

        private async Task PlayRoundAsync()
        {
            _view.LivesCounterComponent.SetLivesCount(_model.PreviousLivesCount);
            if (_model.IsFastModeActive)
            {
                _view.CharacterComponent.SetFastModeState();
                _view.ChargeBarComponent.SetFastModeState();
            }

            await Task.WhenAll(_view.CharacterComponent.SetInitStateAsync(), _view.ChargeBarComponent.SetInitStateAsync());

            if (_model.IsWin)
            {
                await PlayProgressAsync();
            }
            else if (_model.IsFall)
            {
                await PlayFallAsync();
            }
            else if (_model.IsLifeLost)
            {
                await _animator.ShowLoseLifeAsync(_view, _model.PreviousLivesCount, StopToken);
            }
            else
            {
                await _animator.ShowNoBingoWithoutLifeLossAsync(_view, StopToken);
            }
        }

        /// <summary>
        /// The bee flies from its previous value to its new one (to the final milestone on a big
        /// win), then every milestone of the played map it passed pays its rewards in order.
        /// </summary>
        private async Task PlayProgressAsync()
        {
            var target = _model.IsBigWinReached ? _model.BigWinValue : _model.CurrentMilestoneValue;

            _view.CharacterComponent.SetProgress(_model.ProgressPoints);
            _view.CharacterComponent.SetAdditionalProgress(_model.AdditionalMilestoneValue);
            await _view.CharacterComponent.SetMoveUpStateAsync();
            await Map.ScrollToProgressAsync(target, BeeScrollableMapScrollDirection.Forward, _config.ProgressSpeedPerPointMs, StopToken);

            var passedMilestones = _model.OldMap.Milestones
                .Where(m => m.EndValue > _model.PreviousMilestoneValue && m.EndValue <= target)
                .ToList();

            foreach (var milestone in passedMilestones)
            {
                if (IsControllerDead)
                {
                    return;
                }

                if (milestone == _model.OldMap.Milestones.Last())
                {
                    await Task.WhenAll(_view.FinalMilestoneView.ShowGrandWinAsync(),
                        _view.CharacterComponent.SetFinishGrandMilestoneStateAsync());
                    continue;
                }

                _view.CharacterComponent.SetFinishRegularMilestoneState();
                await _animator.ShowRegularMilestoneRewardsAsync(milestone.Rewards, _view.RegularMilestoneView, StopToken);
            }

            // A milestone reached tops the lives up.
            if (passedMilestones.Count > 0 && _model.LivesCount > _model.PreviousLivesCount)
            {
                await _animator.ShowMilestoneLivesReplenishmentAsync(_model.PreviousLivesCount, _model.LivesCount, _view,
                    _view.RegularMilestoneView, StopToken);
            }

            _view.CharacterComponent.SetStayState();
        }

        /// <summary>
        /// The last life is lost: the player is offered lives to buy, then the bee falls back to its
        /// milestone's start with the bought lives or the replenished ones.
        /// </summary>
        private async Task PlayFallAsync()
        {
            await _animator.ShowLoseLifeAsync(_view, _model.PreviousLivesCount, StopToken);

            var purchase = BeePurchaseResult.Default;
            if (_model.PurchaseFeature != null && IsControllerAlive)
            {
                var purchaseResult = await _createControllerCommand.CreateAndAddControllerAsync<BeePurchaseController, BeePurchaseResult>(
                    this, viewContext: ViewContext, cancellationToken: StopToken);
                purchase = purchaseResult.IsCancelled ? BeePurchaseResult.Default : purchaseResult.Result;
            }

            if (IsControllerDead)
            {
                return;
            }

            var isFirstMilestone = _model.GetMilestone(_model.CurrentMap, _model.CurrentMilestoneValue) == _model.CurrentMap.Milestones.FirstOrDefault();
            await _animator.ShowFallWithLivesReplenishmentAsync(_view, Map, _model.CurrentMilestoneValue,
                purchase.IsPurchaseCompleted ? purchase.LivesCount : _model.LivesCount,
                purchase.IsPurchaseCompleted, isFirstMilestone, StopToken);
        }

        private async Task ShowTutorialPopupAsync()
        {
            var result = await _viewsFactory.CreateTutorialPopupViewAsync(StopToken);
            if (result.IsCancelled)
            {
                return;
            }

            using (var tutorialPopupView = result.Result)
            {
                if (IsControllerAlive)
                {
                    await _showPopupCommand.ShowPopupWithAutoCloseAsync(tutorialPopupView, _model.TutorialDisplayDurationMs,
                        ViewContext, StopToken, _view.FramePulse, ShowingBehaviors.DefaultNoTapOutside);
                }
            }
        }

        internal class Parameters
        {
            public readonly BeeMiniGameModel MiniGameModel;
            public readonly IBeeMiniGameView MiniGameView;
            public readonly BeeConfig Config;

            public Parameters(BeeMiniGameModel miniGameModel, IBeeMiniGameView miniGameView, BeeConfig config)
            {
                MiniGameModel = miniGameModel;
                MiniGameView = miniGameView;
                Config = config;
            }
        }
    }
}
