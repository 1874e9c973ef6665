/*
 * Runs the kitchen header, which shows either the current category's progress and rewards or the
 * special dish with its countdown. On initialize it publishes the header view and several update
 * and animation callbacks into the cooking-flow data holder, so the flow can drive the header. It
 * also creates one countdown on the canvas frame pulse. On start it points the reward and sound
 * presenters at the header content, subscribes to kitchen and dish events, and shows the header if
 * the kitchen page is current. _currentDish remembers the dish the header last rendered, so a dish
 * change can choose between updating in place and switching off and on.
 */
using System.Linq;
using System.Threading.Tasks;
using BB.Controllers;
using BB.Features.Chef.Domain.Models;
using BB.Features.Chef.Domain.Sessions;
using BB.Features.Chef.Popup.Common;
using BB.Features.Chef.Popup.Common.Presenters;
using BB.Features.Chef.Popup.Infrastructure;
using BB.Features.Chef.Popup.Main.CookingFlow.Infrastructure;
using BB.Features.Chef.Popup.Main.Headers.Common;
using BB.Features.Utils;
using BB.MonosyneExt.Utils;
using BB.Utils;

namespace BB.Features.Chef.Popup.Kitchen.Headers.Regular
{
	internal class ChefRegularKitchenHeaderController : ControllerBase
	{
	    private readonly ChefSession _chefSession;
	    private readonly IChefCookingFlowDataHolder _cookingFlowDataHolder;
	    private readonly IChefDisplayRewardPresenter[] _kitchenRewardPresenters;
	    private readonly IChefHeaderSoundsPresenter[] _soundsPresenters;
	    
	    private readonly ChefEventAggregator _eventAggregator;
	    private readonly IChefCookingFlowManager _cookingFlowManager;

        private readonly IChefNavigationHolder _navigationHolder;

	    private readonly IChefRegularHeaderKitchenComponent _headerView;

        /// <summary>
        /// Set only in UpdateKitchenHeaderView and in the same-category branch of OnDishChanged.
        /// OnDishChanged compares its display category with the new dish's.
        /// </summary>
        private DishModel _currentDish;
	    private Countdown _specialDishTimerCountdown;
	    
	    
		public ChefRegularKitchenHeaderController(ChefSession chefSession, IChefRegularHeaderKitchenComponent headerView, 
		    IChefCookingFlowDataHolder cookingFlowDataHolder, IChefDisplayRewardPresenter[] kitchenRewardPresenters, IChefHeaderSoundsPresenter[] soundsPresenters,
		    ChefEventAggregator eventAggregator, IChefCookingFlowManager cookingFlowManager, IChefNavigationHolder navigationHolder)
        {
			_chefSession = chefSession;
			_headerView = headerView;
			_cookingFlowDataHolder = cookingFlowDataHolder;
			_kitchenRewardPresenters = kitchenRewardPresenters;
			_soundsPresenters = soundsPresenters;
			_eventAggregator = eventAggregator;
			_cookingFlowManager = cookingFlowManager;
            _navigationHolder = navigationHolder;
        }

		public override bool HasFastInitialization => true;
		
		protected override void OnInitialize()
        {
		    _cookingFlowDataHolder.HeaderAnimator = _headerView;
            _cookingFlowDataHolder.RegularHeaderAnimator = _headerView;
		    _cookingFlowDataHolder.UpdateHeader = UpdateSpecialDishReward;
		    _cookingFlowDataHolder.AnimateCurrentHeaderProgress = UpdateKitchenProgressAnimatedAsync;
		    _cookingFlowDataHolder.SwitchCurrentHeaderToCompleted = SwitchToCategoryCompleted;
            _cookingFlowDataHolder.PlayProgressCompleted = PlayProgressCompletedAsync;

            // Created once and reused: started for each special dish, stopped when the kitchen
            // closes, and disposed in OnDispose.
            _specialDishTimerCountdown =
		        new Countdown(Canvas.GetFramePulse(), 1000f, 1000f);
        }

		protected override async void OnStart()
        {
		    _kitchenRewardPresenters.ForEach(p => p.SetupView(_headerView.Content));
		    _soundsPresenters.ForEach(p => p.SetupView(_headerView.Content));
            
			SubscribeToEvents();

            if (_navigationHolder.CurrentPage == ChefPage.Kitchen)
            {
                await ShowKitchenHeaderAsync();
            }
        }

        protected override void OnStop()
		{
		    UnsubscribeFromEvents();
		}

        protected override void OnDispose()
		{
		    // The handler is detached before Dispose, so no tick reaches the header after
		    // teardown.
		    _specialDishTimerCountdown.Updated -= OnSpecialDishTimerCountdownUpdated;
		    _specialDishTimerCountdown.Dispose();
            _cookingFlowDataHolder.HeaderAnimator = null;
		    _cookingFlowDataHolder.RegularHeaderAnimator = null;
		    _cookingFlowDataHolder.AnimateCurrentHeaderProgress = null;
            _cookingFlowDataHolder.SwitchCurrentHeaderToCompleted = null;
            _cookingFlowDataHolder.PlayProgressCompleted = null;
            _cookingFlowDataHolder.UpdateHeader = null;
		}
		
		private void SubscribeToEvents()
		{
            _eventAggregator.KitchenOpening.Subscribe(OnKitchenOpening);
            _eventAggregator.KitchenClosing.Subscribe(OnKitchenClosing);
            _eventAggregator.DishChanged.Subscribe(OnDishChanged);
		    _eventAggregator.ChefDataUpdated.Subscribe(OnChefDataUpdated);
        }
        
		private void UnsubscribeFromEvents()
		{
            _eventAggregator.KitchenOpening.Unsubscribe(OnKitchenOpening);
            _eventAggregator.KitchenClosing.Unsubscribe(OnKitchenClosing);
            _eventAggregator.DishChanged.Unsubscribe(OnDishChanged);
            _eventAggregator.ChefDataUpdated.Unsubscribe(OnChefDataUpdated);
        }
        
		private void UpdateKitchenHeaderView()
		{
		    _currentDish = _chefSession.CurrentDish;
		    // The special dish branch clears last-category mode and starts the timer. It returns
		    // before the reward presenters are updated.
		    if (_currentDish is SpecialDishModel)
		    {
		        _headerView.SetLastCategoryMode(false);
                _headerView.SetSpecial();
		        UpdateSpecialDishTimer();
		        return;
		    }
		    // A locked category shows only its name; the progress and reward presenters keep their
		    // previous data.
		    if (_currentDish?.Category?.IsLocked == true)
		    {
		        _headerView.SetCategoryLocked(_currentDish.Category.Name);
		        return;
		    }

		    // Progress and rewards come from the display category the restaurant picks for the
		    // dish, which need not be the dish's own Category.
		    var category = _chefSession.Restaurant.GetDisplayCategoryForDish(_currentDish);
		    var rewards = category.Rewards;
		    
		    if (category.IsCompleted)
		    {
                _headerView.SetCategoryCompleted(category.Name, false);
            }
		    else
		    {
                // True when the category is the last secret or the last regular one. A completed
                // category never reaches this line, so its earlier mode is left as it was.
                var isLastCategory = category == _chefSession.Restaurant.LastSecretCategory ||
                                     category == _chefSession.Restaurant.LastRegularCategory;
		        _headerView.SetLastCategoryMode(isLastCategory);

		        var dishes = category.Dishes;
                // Example: 2 of 5 dishes cooked shows progress 2 of 5.
                var cookedCount = dishes.Count(d => d.WasCooked);
		        _headerView.SetCategoryInProgress(category.Name, category.OrderId, cookedCount, dishes.Count);
		    }
		    
		    // A fresh array is built for each presenter.
		    _kitchenRewardPresenters.ForEach(p => p.SetData(rewards.ToArray()));
        }
        
		private Task UpdateKitchenProgressAnimatedAsync()
		{
		    var task = Task.CompletedTask;
		    
		    // Returns an already completed task when there is no category or the category is
		    // already complete, so an awaiting flow goes straight on without sound.
		    var currentCategory = _chefSession.CurrentDish?.Category;
		    if (currentCategory != null && !currentCategory.IsCompleted)
		    {
		        var dishes = currentCategory.Dishes;
		        var dishesCookedCount = dishes.Count(d => d.WasCooked);
		        _soundsPresenters.ForEach(p => p.PlayProgressSound());
		        task = _headerView.UpdateCategoryProgressAnimatedAsync(dishesCookedCount, dishes.Count);
		    }

		    return task;
		}

		private async void OnDishChanged(DishModel newDish)
		{
		    // While a cooking flow runs, the header re-renders immediately with no switch
		    // animation, leaving animation timing to the flow.
		    if (_cookingFlowManager.FlowInProgress)
		    {
		        UpdateKitchenHeaderView();
		        return;
		    }

		    // _currentDish is still the previously rendered dish here, so this is the category
		    // being left.
		    var currentCategory = _chefSession.Restaurant.GetDisplayCategoryForDish(_currentDish);
		    var newCategory = _chefSession.Restaurant.GetDisplayCategoryForDish(newDish);
		    
		    // Example: moving between two dishes of the same category just remembers the new dish,
		    // with no re-render. Entering or leaving a special dish, or changing category, plays
		    // the off/on switch.
		    if (_currentDish is SpecialDishModel || newDish is SpecialDishModel || currentCategory.Id != newCategory.Id)
		    {
		        await SwitchAsync();
		    }
		    else
		    {
                _currentDish = newDish;
		    }
		}

        private async Task SwitchAsync()
        {
            await _headerView.SwitchCategoryOffAsync();
            // The controller may have been stopped or disposed during the await, in which case the
            // header is not touched again.
            if (IsControllerDead)
            {
                return;
            }

            UpdateKitchenHeaderView();
            await _headerView.SwitchCategoryOnAsync();
        }

        private void SwitchToCategoryCompleted()
        {
            // Uses the restaurant's last completed category rather than the current dish's. The
            // true argument differs from the false passed in UpdateKitchenHeaderView.
            var category = _chefSession.Restaurant.LastCompletedCategory;
            _headerView.SetCategoryCompleted(category.Name, true);
        }

        private Task PlayProgressCompletedAsync()
        {
            // The counts come from the last completed category, the same one
            // SwitchToCategoryCompleted names.
            var dishes = _chefSession.Restaurant.LastCompletedCategory.Dishes;
            var cookedCount = dishes.Count(d => d.WasCooked);
            _soundsPresenters.ForEach(p => p.PlayProgressSound());
            return _headerView.UpdateCategoryProgressAnimatedAsync(cookedCount, dishes.Count);
        }

		private async void OnKitchenOpening()
		{
            // The special reward banner is set before the header content is rebuilt, and then the
            // main header is swapped for the kitchen one.
            UpdateSpecialDishReward();
			UpdateKitchenHeaderView();
			await _headerView.HideMainAndShowKitchenAsync();
        }

		private void OnKitchenClosing()
		{
		    // Closing only stops the countdown; the header content stays as it was.
		    StopSpecialDishTimer();
		}

		private void OnChefDataUpdated(ChefDataUpdatedEventMode mode)
		{
		    // Only full updates refresh the special dish reward; other modes, and regular dishes,
		    // are ignored.
		    if (mode == ChefDataUpdatedEventMode.Full && _chefSession.CurrentDish is SpecialDishModel)
		    {
                UpdateSpecialDishReward();
            }
		}

		private void UpdateSpecialDishTimer()
		{
            // Removing the handler first keeps repeated calls, one per render of a special dish,
            // from attaching it twice.
            _specialDishTimerCountdown.Updated -= OnSpecialDishTimerCountdownUpdated;
		    _specialDishTimerCountdown.Updated += OnSpecialDishTimerCountdownUpdated;
		    _specialDishTimerCountdown.Start(_chefSession.Restaurant.SpecialDish.Expiration);
        }
        
		private void OnSpecialDishTimerCountdownUpdated(System.TimeSpan time)
		{
		    // Ticks arriving after the restaurant's special dish is gone do not change the timer
		    // text.
		    if (_chefSession.Restaurant.SpecialDish != null)
		    {
                _headerView.SetSpecialDishTimerText(time);
            }
		}

		private Task ShowKitchenHeaderAsync()
		{
		    // Same order as OnKitchenOpening, but the header appears without the main-to-kitchen
		    // animation.
		    UpdateSpecialDishReward();
            UpdateKitchenHeaderView();
            _headerView.Show();
		    return Task.CompletedTask;
        }

		private void StopSpecialDishTimer()
		{
		    // Detached as well as stopped, so UpdateSpecialDishTimer can reattach cleanly next
		    // time.
		    _specialDishTimerCountdown.Updated -= OnSpecialDishTimerCountdownUpdated;
		    _specialDishTimerCountdown.Stop();
		}
		
		private void UpdateSpecialDishReward()
		{
		    var specialDish = _chefSession.Restaurant.SpecialDish;
		    // With no special dish, the previously set banner stays unchanged.
		    if (specialDish != null)
		    {
                _headerView.UpdateSpecialDishReward(specialDish.RewardBanners.HeaderRewardBanner);
            }
		}
	}
}
