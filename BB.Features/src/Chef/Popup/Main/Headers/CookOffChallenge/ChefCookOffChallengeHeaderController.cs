/*
 * Runs the cook-off challenge header: OnInitialize creates the header view and publishes this
 * controller's progress, round and reward callbacks into the cooking-flow data holder, and
 * OnDispose clears them again. OnStart attaches the view to the canvas, wires the reward and sound
 * presenters to the view's content and loads the tooltip config. Only after that does it subscribe
 * to kitchen open and close events and pick the first layout: the special-dish state when a
 * special dish is current on the kitchen page, otherwise the regular round and progress layout.
 * Progress always comes from the restaurant's recompletion model as credits earned against the
 * credits target, and a countdown feeds the special-dish timer text.
 */
using System.Linq;
using System.Threading.Tasks;
using BB.Assets;
using BB.Controllers;
using BB.Features.Chef.Domain.Models;
using BB.Features.Chef.Domain.Sessions;
using BB.Features.Chef.Infrastructure;
using BB.Features.Chef.Popup.Common;
using BB.Features.Chef.Popup.Infrastructure;
using BB.Features.Chef.Popup.Main.CookingFlow.Infrastructure;
using BB.Features.Chef.Popup.Main.Headers.Common;
using BB.Features.ResourceConfig;
using BB.Features.Utils;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using BB.Utils;

namespace BB.Features.Chef.Popup.Main.Headers.CookOffChallenge
{
    internal class ChefCookOffChallengeHeaderController : ControllerBase
    {
        private readonly ChefSession _chefSession;
        private readonly IChefCookingFlowDataHolder _cookingFlowDataHolder;
        private readonly IChefCookingFlowManager _cookingFlowManager;
        private readonly IChefNavigationHolder _navigationHolder;
        private readonly IChefHeaderRewardPresenter _rewardPresenter;
        private readonly IChefHeaderSoundsPresenter[] _soundsPresenters;
        private readonly IChefHeaderViewFactory _headerViewFactory;
        private readonly IChefResourcesPathResolver _pathResolver;
        private readonly IResourceConfigLoader _resourceConfigLoader;
        
        private readonly ChefEventAggregator _eventAggregator;

        private IChefCookOffChallengeHeaderView _headerView;
        /// <summary>
        /// Created in OnStart because it needs the canvas frame pulse; it stays null if the
        /// controller is disposed before starting.
        /// </summary>
        private Countdown _specialDishTimerCountdown;

        /// <summary>
        /// Read through the session on every access, so each use sees the restaurant's current
        /// recompletion state.
        /// </summary>
        private RestaurantRecompletionModel Model => _chefSession.Restaurant.RecompletionModel;

        public ChefCookOffChallengeHeaderController(ChefSession chefSession, IChefCookingFlowDataHolder cookingFlowDataHolder,
            IChefCookingFlowManager cookingFlowManager, IChefNavigationHolder navigationHolder,
            IChefHeaderRewardPresenter rewardPresenter, IChefHeaderSoundsPresenter[] soundsPresenters,
            IChefHeaderViewFactory headerViewFactory, IChefResourcesPathResolver pathResolver,
            IResourceConfigLoader resourceConfigLoader, ChefEventAggregator eventAggregator)
        {
            _chefSession = chefSession;
            _cookingFlowDataHolder = cookingFlowDataHolder;
            _cookingFlowManager = cookingFlowManager;
            _navigationHolder = navigationHolder;
            _rewardPresenter = rewardPresenter;
            _soundsPresenters = soundsPresenters;
            _headerViewFactory = headerViewFactory;
            _pathResolver = pathResolver;
            _resourceConfigLoader = resourceConfigLoader;
            _eventAggregator = eventAggregator;
        }

        protected override void OnInitialize()
        {
            _headerView = _headerViewFactory.CreateCookOffChallengeHeaderView();
            SetupHeader(_headerView);

            // The view must exist before these callbacks are published, because each of them uses
            // _headerView.
            _cookingFlowDataHolder.HeaderAnimator = _headerView;
            // Progress animations started by the cooking flow play the progress sound; the
            // first-show path in SetupViewAsync passes false and stays silent.
            _cookingFlowDataHolder.AnimateCurrentHeaderProgress = () => UpdateProgressAsync(true);
            _cookingFlowDataHolder.PlayProgressCompleted = CompleteProgressAsync;
            _cookingFlowDataHolder.UpdateCookOffChallengeHeader = SetupCookingFlowView;
            _cookingFlowDataHolder.PlayNewRoundAnimation = ShowNewRoundAnimation;
            // An empty lambda, so invoking this callback does nothing for this header.
            _cookingFlowDataHolder.SwitchCurrentHeaderToCompleted = () => {};
            _cookingFlowDataHolder.UpdateHeader = UpdateSpecialDishReward;
        }

        protected override async void OnStart()
        {
            // The view is added first so that the presenters are set up on content that is already
            // on the canvas.
            Canvas.AddChild(_headerView);
            _rewardPresenter.SetupView(_headerView.Content);
            _soundsPresenters.ForEach(p => p.SetupView(_headerView.Content));
            _specialDishTimerCountdown = new Countdown(Canvas.GetFramePulse(), 1000f, 1000f);
            
            // Awaiting the config load also means the tooltip autoclose interval is set before any
            // tooltip can be shown.
            await SetupTooltipAsync();
            
            // The controller can be stopped or disposed while the config loads; returning here
            // keeps it from subscribing to events or touching the view afterwards.
            if (IsControllerDead)
            {
                return;
            }

            SubscribeToEvents();

            // The same special-dish-on-kitchen condition also makes CompleteProgressAsync and
            // UpdateProgressAsync skip their bar updates, so the special-dish header is not
            // overwritten.
            if (_chefSession.CurrentDish.IsSpecial() && _navigationHolder.CurrentPage == ChefPage.Kitchen)
            {
                UpdateSpecialDishHeaderView();
            }
            else
            {
                SetCookingFlow();
            }
        }

        protected override void OnStop()
        {
            Canvas.RemoveChild(_headerView);
            // Mirrors SubscribeToEvents so that a stopped controller no longer reacts to the
            // kitchen opening or closing.
            UnsubscribeFromEvents();
        }

        protected override void OnDispose()
        {
            // The null check covers a controller disposed before OnStart ran; otherwise the
            // handler is removed before the countdown is disposed.
            if (_specialDishTimerCountdown != null)
            {
                _specialDishTimerCountdown.Updated -= OnSpecialDishTimerCountdownUpdated;
                _specialDishTimerCountdown.Dispose();    
            }
            
            _headerView?.DisposeIfNotNull();
            // Clearing every published callback keeps the data holder from calling into this
            // controller or its disposed view later.
            _cookingFlowDataHolder.HeaderAnimator = null;
            _cookingFlowDataHolder.AnimateCurrentHeaderProgress = null;
            _cookingFlowDataHolder.PlayProgressCompleted = null;
            _cookingFlowDataHolder.UpdateCookOffChallengeHeader = null;
            _cookingFlowDataHolder.PlayNewRoundAnimation = null;
            _cookingFlowDataHolder.SwitchCurrentHeaderToCompleted = null;
            _cookingFlowDataHolder.UpdateHeader = null;
        }

        /// <summary>
        /// While a cooking flow is running the view is laid out at once without a show animation;
        /// otherwise SetupViewAsync chooses between instant and animated progress.
        /// </summary>
        private async void SetCookingFlow()
        {
            if (_cookingFlowManager.FlowInProgress)
            {
                SetupCookingFlowView();
            }
            else
            {
                await SetupViewAsync();
            }
        }

        private static void SetupHeader(IChefCookOffChallengeHeaderView headerView)
        {
            headerView.SetBadgeVisibility(true);
        }

        /// <summary>
        /// Fills the bar to 1 of 1, the full value, unless the special-dish header is showing, in
        /// which case nothing is animated.
        /// </summary>
        private Task CompleteProgressAsync()
        {
            if (_chefSession.CurrentDish.IsSpecial() && _navigationHolder.CurrentPage == ChefPage.Kitchen)
            {
                return Task.CompletedTask;
            }

            return _headerView.UpdateProgressAsync(1, 1);
        }

        /// <summary>
        /// When withSound is true the sound plays even if the bar update is then skipped for the
        /// special-dish state.
        /// </summary>
        private Task UpdateProgressAsync(bool withSound)
        {
            if (withSound)
            {
                _soundsPresenters.ForEach(p => p.PlayProgressSound());
            }

            if (_chefSession.CurrentDish.IsSpecial() && _navigationHolder.CurrentPage == ChefPage.Kitchen)
            {
                return Task.CompletedTask;
            }
            
            // For example, 30 credits earned against a target of 120 is turned into a display
            // percent by the view before it animates the bar.
            return _headerView.UpdateProgressAsync(Model.CreditsEarned, Model.CreditsTarget);
        }

        private void SetProgress()
        {
            _headerView.SetProgress(Model.CreditsEarned, Model.CreditsTarget);
        }

        private async void ShowNewRoundAnimation()
        {
            // StopToken is passed so that the round animation and the tooltip auto-hide wait can
            // be cancelled along with the controller.
            await _headerView.ShowNewRoundAnimationAsync(Model.CurrentRound, StopToken);
        }

        private async Task SetupViewAsync()
        {
            SetReward();
            // The round badge is hidden on the first round and shows the round number from the
            // second round on.
            if (Model.IsFirstRound)
            {
                _headerView.HideRound();
            }
            else
            {
                _headerView.SetRound(Model.CurrentRound);
            }

            // On later navigations progress is set at once with no show animation; on the first
            // navigation it is either set at once and then shown (when the extra-dish reward
            // animation is due) or shown while the bar animates, silently, at the same time.
            if (!_navigationHolder.IsFirstNavigation)
            {
                SetProgress();
            }
            else if (_chefSession.ShouldPlayExtraDishRewardAnimation)
            {
                SetProgress();
                await _headerView.ShowAsync();
            }
            else
            {
                var task1 = _headerView.ShowAsync();
                var task2 = UpdateProgressAsync(false);
                await Task.WhenAll(task1, task2);
            }
        }

        /// <summary>
        /// Also published as UpdateCookOffChallengeHeader; it always hides the round badge, and on
        /// the first round it puts the view into first-launch mode so that the next ShowAsync plays
        /// the recompleted animation.
        /// </summary>
        private void SetupCookingFlowView()
        {
            SetReward();
            SetProgress();
            _headerView.HideRound();
            if (Model.IsFirstRound)
            {
                _headerView.SetupFirstLaunch();
            }
        }

        private void SetReward()
        {
            // ToArray takes a snapshot, so presenters receive a fixed array rather than a live
            // sequence.
            var rewards = _chefSession.Restaurant.Rewards.ToArray();
            _rewardPresenter.SetData(rewards);
        }

        private async Task SetupTooltipAsync()
        {
            var path = _pathResolver.GetRecompletionTooltipConfigPath(_chefSession.Id);
            // ChefRecompletionTooltipConfig.Default is passed as the fallback, whose autoclose
            // interval is 4000 ms.
            var config = await _resourceConfigLoader.GetConfigOrDefaultAsync(path, ChefRecompletionTooltipConfig.Default, StopToken);
            _headerView.SetupTooltipConfig(config);
        }

        private void SubscribeToEvents()
        {
            _eventAggregator.KitchenOpening.Subscribe(OnKitchenOpening);
            _eventAggregator.KitchenClosing.Subscribe(OnKitchenClosing);
        }

        private void UnsubscribeFromEvents()
        {
            _eventAggregator.KitchenOpening.Unsubscribe(OnKitchenOpening);
            _eventAggregator.KitchenClosing.Unsubscribe(OnKitchenClosing);
        }

        private async void OnKitchenOpening()
        {
            // Only acts when the current dish is a SpecialDishModel and a special dish is
            // available; the header is hidden, rebuilt for the special dish and shown again.
            if (_chefSession.CurrentDish is SpecialDishModel && _chefSession.Restaurant.IsSpecialDishAvailable)
            {
                await _headerView.HideAsync();
                // The controller may die during the hide animation, so it is checked before the
                // view is changed.
                if (IsControllerDead)
                {
                    return;
                }
                
                UpdateSpecialDishHeaderView();

                await _headerView.ShowAsync();
            }
        }

        private async void OnKitchenClosing()
        {
            if (_chefSession.CurrentDish is SpecialDishModel && _chefSession.Restaurant.IsSpecialDishAvailable)
            {
                await _headerView.HideAsync();
                if (IsControllerDead)
                {
                    return;
                }
                
                // The timer is stopped before the regular layout comes back, so no further ticks
                // rewrite the special-dish timer text.
                StopSpecialDishTimer();
                SetCookingFlow();
                _headerView.ToRecompletedState();

                await _headerView.ShowAsync();
            }
        }

        /// <summary>
        /// Order matters: the reward banner and the special-dish state are set before the timer
        /// starts, so the first tick lands on a view that is already in that state.
        /// </summary>
        private void UpdateSpecialDishHeaderView()
        {
            UpdateSpecialDishReward();
            _headerView.ToSpecialDishState();
            UpdateSpecialDishTimer();
        }

        private void UpdateSpecialDishReward()
        {
            var specialDish = _chefSession.Restaurant.SpecialDish;
            if (specialDish != null)
            {
                // A missing special dish leaves the current banner in place.
                _headerView.UpdateSpecialDishReward(specialDish.RewardBanners.HeaderRewardBanner);    
            }
        }

        private void UpdateSpecialDishTimer()
        {
            // Removing before adding leaves exactly one handler, however often this method is
            // called.
            _specialDishTimerCountdown.Updated -= OnSpecialDishTimerCountdownUpdated;
            _specialDishTimerCountdown.Updated += OnSpecialDishTimerCountdownUpdated;
            // SpecialDish is dereferenced here without a null check, so callers reach this only on
            // the special-dish paths.
            _specialDishTimerCountdown.Start(_chefSession.Restaurant.SpecialDish.Expiration);
        }

        private void StopSpecialDishTimer()
        {
            _specialDishTimerCountdown.Updated -= OnSpecialDishTimerCountdownUpdated;
            _specialDishTimerCountdown.Stop();
        }

        private void OnSpecialDishTimerCountdownUpdated(System.TimeSpan time)
        {
            // Ticks that arrive after the special dish has gone leave the timer text unchanged.
            if (_chefSession.Restaurant.SpecialDish != null)
            {
                _headerView.SetSpecialDishTimerText(time);    
            }
        }
    }
}
