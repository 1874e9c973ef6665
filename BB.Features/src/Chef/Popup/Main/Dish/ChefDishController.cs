/*
 * Runs the kitchen's dish area. On initialize it builds the dish component, the presenters and the
 * fly animations, then stores them and its own callbacks in the shared cooking-flow data holder so
 * the cooking flow can call back into this controller. On start it subscribes to aggregator events
 * and shows the session's current dish; on stop it unsubscribes in the same order. A cook click
 * downloads resources under a spinner and then sends a single or multiple cook command under the
 * cooking-flow lock. On success it raises the flow request and waits for the flow to end, while
 * data updates, dish changes and special-dish expiry wait until the flow is over.
 */
using ContentSystem.Scenes;
using Monosyne.Scene.V3;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using BB.Controllers;
using BB.Features.Chef.Common;
using BB.Features.Chef.Domain.Models;
using BB.Features.Chef.Domain.Sessions;
using BB.Features.Chef.Infrastructure;
using BB.Features.Chef.Infrastructure.Analytics;
using BB.Features.Chef.Infrastructure.Communication;
using BB.Features.Chef.Popup.Common;
using BB.Features.Chef.Popup.Common.Events;
using BB.Features.Chef.Popup.Main.CollectRewards;
using BB.Features.Chef.Popup.Main.CollectRewards.CreditsAnimator;
using BB.Features.Chef.Popup.Main.CookingFlow.Infrastructure;
using BB.Features.Chef.Popup.Main.Dish.Description;
using BB.Features.Chef.Popup.Main.Dish.MultipleCookSwitcher;
using BB.Features.Chef.Popup.Main.Infrastructure;
using BB.Features.Chef.Popup.Main.Navigation;
using BB.Features.Rewards;
using BB.Features.Chef.Popup.Infrastructure;
using BB.Features.Chef.Popup.Kitchen.Infrastructure.PlaceholderProviders;
using BB.Features.Chef.Popup.Tutorial;
using BB.Features.Chef.Popup.Tutorial.Infrastructure;
using BB.Features.Chef.Popup.Tutorial.Infrastructure.TutorialViewInformers;
using BB.Features.Models.Rewards;
using BB.Features.TopPanel.Widgets.Credits.Views;
using BB.Utils;

namespace BB.Features.Chef.Popup.Main.Dish
{
	internal partial class ChefDishController : ControllerBase
	{
		private readonly Func<ContainerNode, IChefDishComponent> _dishComponentFactory;
		private readonly ChefEventAggregator _eventAggregator;
		private readonly IChefResourcesPathResolver _chefResourcesPathResolver;
		private readonly ChefSession _chefSession;
		private readonly IRewardsManager _rewardsManager;
		private readonly IRequestChefCookCommand _chefCookCommand;
		private readonly IRequestChefMultipleCookCommand _chefMultipleCookCommand;
		private readonly IOverlayFactory _overlayFactory;
		private readonly IChefAnalytics _chefAnalytics;
		private readonly IChefCookingFlowDataHolder _cookingFlowDataHolder;
		private readonly ISelectDishLocker _selectDishLocker;
		private readonly Func<ChefFlyCreditsAnimationComponentConfig, IChefFlyCreditsAnimationComponent> _flyCreditsAnimationComponentFactory;
		private readonly IChefCollectCreditsAnimator _chefCollectCreditsAnimator;
		private readonly IChefCookingFlowManager _cookingFlowManager;
		private readonly IChefKitchenPagePlaceholderProvider _placeholderProvider;
		private readonly Func<IChefFlyIngredientsAnimationComponent> _flyIngredientsComponentFactory;
		private readonly IChefDishDescriptionPresenter _dishDescriptionPresenter;
		/// <summary>
		/// Every presenter here is set up on the canvas and gets each dish-cooked reward list in
		/// CollectRewardsAsync.
		/// </summary>
		private readonly IChefHandleRewardsPresenter[] _handleRewardsPresenters;
		private readonly IChefNavigationHolder _chefNavigationHolder;
		private readonly IChefCookingResourcesDownloader _cookingResourcesDownloader;
		private readonly IChefTutorialStepsHolder _tutorialStepsHolder;
		private readonly IChefMultipleCookSwitcherPresenter _multipleCookSwitcherPresenter;
		private readonly Func<ContainerNode, IChefMultipleCookingAnimator> _multipleCookingAnimatorFactory;
		private readonly IChefDishTutorialViewInformer _viewInformer;
		private IChefFlyCreditsAnimationComponent _flyCreditsAnimationComponent;
		private IChefFlyIngredientsAnimationComponent _flyIngredientsAnimationComponent;
		/// <summary>
		/// Set when a special dish expires during a cooking flow, so the close request is sent
		/// after the cook in OnCookClicked finishes.
		/// </summary>
		private bool _shouldRequestCloseKitchen;
		/// <summary>
		/// Recomputed each time a dish is shown; read by RunNotInLightningModeAsync, reward
		/// handling and the flow analytics notice.
		/// </summary>
		private bool _lightningModeEnabled;
		/// <summary>
		/// Decided again for every cook in ProcessCookAsync and read later by
		/// RunInMultipleCookingModeAsync while the flow runs.
		/// </summary>
		private bool _multipleCookingModeEnabled;
		private IChefDishComponent _dishComponent;
		private IChefMultipleCookingAnimator _multipleCookingAnimator;

		public ChefDishController(
			Func<ContainerNode, IChefDishComponent> dishComponentFactory,
			IChefResourcesPathResolver chefResourcesPathResolver,
			IRewardsManager rewardsManager,
			IRequestChefCookCommand chefCookCommand,
			IRequestChefMultipleCookCommand chefMultipleCookCommand,
			ChefSession chefSession,
			ChefEventAggregator eventAggregator,
			ChefMainPageParameters parameters,
			IOverlayFactory overlayFactory,
			IChefAnalytics chefAnalytics,
			IChefCookingFlowDataHolder cookingFlowDataHolder,
			Func<ChefFlyCreditsAnimationComponentConfig, IChefFlyCreditsAnimationComponent> flyCreditsAnimationComponentFactory,
			IChefCollectCreditsAnimator chefCollectCreditsAnimator,
			IChefCookingFlowManager cookingFlowManager,
			IChefKitchenPagePlaceholderProvider placeholderProvider,
			Func<IChefFlyIngredientsAnimationComponent> flyIngredientsComponentFactory,
			IChefDishDescriptionPresenter dishDescriptionPresenter,
			IChefHandleRewardsPresenter[] handleRewardsPresenters,
			IChefNavigationHolder chefNavigationHolder, 
			IChefCookingResourcesDownloader cookingResourcesDownloader,
			IChefTutorialStepsHolder tutorialStepsHolder,
			IChefMultipleCookSwitcherPresenter multipleCookSwitcherPresenter,
			Func<ContainerNode, IChefMultipleCookingAnimator> multipleCookingAnimatorFactory,
			IChefDishTutorialViewInformer viewInformer)
		{
			_dishComponentFactory = dishComponentFactory;
			_eventAggregator = eventAggregator;
			_overlayFactory = overlayFactory;
			_chefAnalytics = chefAnalytics;
			// The locker comes from the page parameters rather than from a constructor argument of
			// its own.
			_selectDishLocker = parameters.SelectDishLocker;
			_chefResourcesPathResolver = chefResourcesPathResolver;
			_rewardsManager = rewardsManager;
			_chefCookCommand = chefCookCommand;
			_chefMultipleCookCommand = chefMultipleCookCommand;
			_chefSession = chefSession;
			_cookingFlowDataHolder = cookingFlowDataHolder;
			_flyCreditsAnimationComponentFactory = flyCreditsAnimationComponentFactory;
			_chefCollectCreditsAnimator = chefCollectCreditsAnimator;
			_cookingFlowManager = cookingFlowManager;
			_placeholderProvider = placeholderProvider;
			_flyIngredientsComponentFactory = flyIngredientsComponentFactory;
			_dishDescriptionPresenter = dishDescriptionPresenter;
			_handleRewardsPresenters = handleRewardsPresenters;
			_chefNavigationHolder = chefNavigationHolder;
			_cookingResourcesDownloader = cookingResourcesDownloader;
			_tutorialStepsHolder = tutorialStepsHolder;
			_multipleCookSwitcherPresenter = multipleCookSwitcherPresenter;
			_multipleCookingAnimatorFactory = multipleCookingAnimatorFactory;
			_viewInformer = viewInformer;
		}

		/// <summary>
		/// The dish is shown without animation while the tutorial is on its make-dish step, and
		/// with the initial animation in every other case, including when there are no tutorial
		/// steps.
		/// </summary>
		private ChefDishComponentUpdateMode DishInitialUpdateMode =>
			_tutorialStepsHolder.HasSteps && _tutorialStepsHolder.CurrentStep.In(ChefTutorialStepId.MakeDish)
				? ChefDishComponentUpdateMode.NoAnimation
				: ChefDishComponentUpdateMode.InitialAnimation;

		/// <summary>
		/// Must run before OnStart, which subscribes to events on the dish component created here.
		/// </summary>
		protected override void OnInitialize()
		{
			// The dish component also acts as the tutorial's dish view and as the flow's dish
			// animator, so the same instance is shared three ways.
			_dishComponent = _dishComponentFactory.Invoke(Canvas).WithFlyProgressView(_chefResourcesPathResolver.GetProgressFlyPath(_chefSession.Id));
			_dishDescriptionPresenter.SetupView(Canvas);
			_multipleCookSwitcherPresenter.SetupView(Canvas);
			_multipleCookingAnimator = _multipleCookingAnimatorFactory.Invoke(Canvas);
			_viewInformer.DishView = _dishComponent;
			_handleRewardsPresenters.ForEach(f => f.SetupView(Canvas));

			var creditConfig = new ChefFlyCreditsAnimationComponentConfig
			{
				FlyCreditViewPath = _chefResourcesPathResolver.GetFlyCreditViewPath(_chefSession.Id, ChefFlyRewardsAnimationOwner.DishArea),
				ParticlesViewPath = _chefResourcesPathResolver.GetCreditAnimationParticlesViewPath(_chefSession.Id, ChefFlyRewardsAnimationOwner.DishArea),
				FlyCreditsCount = 5,
				FlyDelay = 130
			};

			_flyCreditsAnimationComponent = _flyCreditsAnimationComponentFactory.Invoke(creditConfig);

			_flyIngredientsAnimationComponent = _flyIngredientsComponentFactory.Invoke()
				.WithIngredientTemplateViews(
					_chefResourcesPathResolver.GetIngredientTemplatePath(_chefSession.Id, ChefIngredientTemplateType.KitchenCookAnimation))
				.WithFlyToPlaceholder(_placeholderProvider.CookAimationFlyIngredientsPlaceholder);

			// Setup data holder
			_cookingFlowDataHolder.DishFlowAnimator = _dishComponent;
			_cookingFlowDataHolder.DishDescriptionAnimator = _dishDescriptionPresenter;
			_cookingFlowDataHolder.FlyIngredientsAnimationComponent = _flyIngredientsAnimationComponent;
			// These delegates point back into this controller, which lets the cooking flow trigger
			// rewards, redraws and mode-gated steps; OnDispose sets each of them back to null.
			_cookingFlowDataHolder.CollectDishCookedRewards = CollectRewardsAsync;
			_cookingFlowDataHolder.UpdateDishArea = UpdateView;
			_cookingFlowDataHolder.RunNotInLightningMode = RunNotInLightningModeAsync;
			_cookingFlowDataHolder.RunInMultipleCookingMode = RunInMultipleCookingModeAsync;
			_cookingFlowDataHolder.OnCookingStarted = OnCookingStarted;
			_cookingFlowDataHolder.OnCookingEnded = OnCookingEnded;
			_cookingFlowDataHolder.MultipleCookingAnimator = _multipleCookingAnimator;
		}

		/// <summary>
		/// Async void: subscriptions are made before the awaited restore, so events raised while
		/// the dish is loading are still handled.
		/// </summary>
		protected override async void OnStart()
		{
			_dishComponent.CookClicked += OnCookClicked;
			_dishComponent.DisabledCookClicked += OnDisabledCookClicked;

			_eventAggregator.ChefDataUpdated.Subscribe(OnChefDataUpdated);
			_eventAggregator.SpecialDishExpired.Subscribe(OnSpecialDishExpired);
			_selectDishLocker.LockChanged.SubscribeWithReplay(OnDishLockChanged);
			_eventAggregator.KitchenOpening.Subscribe(OnKitchenOpening);
			_eventAggregator.KitchenClosing.Subscribe(OnKitchenClosing);
			_eventAggregator.DishChanged.Subscribe(OnDishChanged);
			_eventAggregator.MenuCollapsed.Subscribe(OnMenuCollapsed);
			_eventAggregator.MenuExpanded.Subscribe(OnMenuExpanded);

			_dishDescriptionPresenter.Start();
			_multipleCookSwitcherPresenter.Start();

			// When the session has no current dish, nothing is shown here.
			await RestoreSessionStateAsync();
		}

		protected override void OnStop()
		{
			_dishComponent.CookClicked -= OnCookClicked;
			_dishComponent.DisabledCookClicked -= OnDisabledCookClicked;

			_eventAggregator.ChefDataUpdated.Unsubscribe(OnChefDataUpdated);
			_eventAggregator.SpecialDishExpired.Unsubscribe(OnSpecialDishExpired);
			_selectDishLocker.LockChanged.Unsubscribe(OnDishLockChanged);
			_eventAggregator.KitchenOpening.Unsubscribe(OnKitchenOpening);
			_eventAggregator.KitchenClosing.Unsubscribe(OnKitchenClosing);
			_eventAggregator.DishChanged.Unsubscribe(OnDishChanged);
			_eventAggregator.MenuCollapsed.Unsubscribe(OnMenuCollapsed);
			_eventAggregator.MenuExpanded.Unsubscribe(OnMenuExpanded);

			_dishDescriptionPresenter.Stop();
			_multipleCookSwitcherPresenter.Stop();
		}

		/// <summary>
		/// Clears the holder first, so the flow cannot reach components that are disposed just
		/// below.
		/// </summary>
		protected override void OnDispose()
		{
			_cookingFlowDataHolder.DishFlowAnimator = null;
			_cookingFlowDataHolder.DishDescriptionAnimator = null;
			_cookingFlowDataHolder.FlyIngredientsAnimationComponent = null;
			_cookingFlowDataHolder.CollectDishCookedRewards = null;
			_cookingFlowDataHolder.UpdateDishArea = null;
			_cookingFlowDataHolder.RunNotInLightningMode = null;
			_cookingFlowDataHolder.RunInMultipleCookingMode = null;
			_cookingFlowDataHolder.OnCookingStarted = null;
			_cookingFlowDataHolder.OnCookingEnded = null;
			_cookingFlowDataHolder.MultipleCookingAnimator = null;

			_dishComponent.Dispose();
			_flyCreditsAnimationComponent.Dispose();
			_flyIngredientsAnimationComponent.Dispose();
			_multipleCookSwitcherPresenter.Dispose();
			_viewInformer.DishView = null;
		}

		/// <summary>
		/// In lightning mode the delegate is never invoked and an already completed task is
		/// returned.
		/// </summary>
		private Task RunNotInLightningModeAsync(Func<Task> task)
		{
			if (_lightningModeEnabled)
			{
				return Task.CompletedTask;
			}

			return task();
		}

		/// <summary>
		/// The mirror of RunNotInLightningModeAsync: the task runs only when the current cook was
		/// sent as a multiple cook.
		/// </summary>
		private Task RunInMultipleCookingModeAsync(Func<Task> task)
		{
			if (!_multipleCookingModeEnabled)
			{
				return Task.CompletedTask;
			}

			return task();
		}

		private void OnDishLockChanged(bool locked)
		{
			_dishComponent.BlockUserEvents(locked);
		}

		/// <summary>
		/// Expiry matters only when a special dish is open. During a flow, closing is deferred
		/// through _shouldRequestCloseKitchen; otherwise the close request goes out at once.
		/// </summary>
		private void OnSpecialDishExpired()
		{
			if (_chefSession.CurrentDish is SpecialDishModel)
			{
				if (_cookingFlowManager.FlowInProgress)
				{
					_shouldRequestCloseKitchen = true;
				}
				else
				{
					DispatchBubblingEvent(CloseKitchenRequestEvent.Default);
				}
			}
		}

		/// <summary>
		/// The mode argument is ignored. Redraws are skipped while a flow runs; the flow reaches
		/// UpdateView through the holder's UpdateDishArea instead.
		/// </summary>
		private void OnChefDataUpdated(ChefDataUpdatedEventMode mode)
		{
			if (!_cookingFlowManager.FlowInProgress)
			{
				UpdateView();
			}
		}

		private async Task RestoreSessionStateAsync()
		{
			if (_chefSession.CurrentDish != null)
			{
				await ShowDishAsync(_chefSession.CurrentDish, DishInitialUpdateMode);
			}
		}

		/// <summary>
		/// Async void event handler. The child context and the spinner are disposed before cooking
		/// starts, so this spinner is hidden before ProcessCookAsync shows its own.
		/// </summary>
		private async void OnCookClicked()
		{
			using (var childContext = ViewContext.CreateChild())
			using (_overlayFactory.Show(childContext, OverlaySettings.SpinnerOverlay))
			{
				var resourceLoaded = await _cookingResourcesDownloader.DownloadAsync(_chefSession.CurrentDish, childContext, StopToken);
				// Stops when the download failed or the controller died while awaiting it.
				if (!resourceLoaded || IsControllerDead)
				{
					return;
				}
			}

			// CurrentDish is read again after the download rather than reusing the instance passed
			// to the downloader.
			await ProcessCookAsync(_chefSession.CurrentDish, StopToken);

			// Honors an expiry that arrived mid-flow, but only when the controller has not been
			// stopped.
			if (_shouldRequestCloseKitchen && !StopToken.IsCancellationRequested)
			{
				_shouldRequestCloseKitchen = false;
				DispatchBubblingEvent(CloseKitchenRequestEvent.Default);
			}
		}

		private void OnDisabledCookClicked()
		{
			_chefAnalytics.SendDisabledMakeClicked(_chefSession.Id);
		}

		/// <summary>
		/// The flow lock is held for the whole command and the flow that follows, so overlapping
		/// cooks run one after another.
		/// </summary>
		private async Task ProcessCookAsync(DishModel dish, CancellationToken token)
		{
			using (await _cookingFlowManager.LockAsync())
			{
				// The wait for the lock may outlast a stop, so cancellation is checked again once
				// the lock is held.
				if (token.IsCancellationRequested)
				{
					return;
				}

				ChefApiCommandResult result;
				using (var childContext = ViewContext.CreateChild())
				using (_overlayFactory.Show(childContext, OverlaySettings.SpinnerOverlay))
				{
					// Multiple cooking needs both the dish to allow it and the switcher to be on;
					// either one being false falls back to a single cook.
					_multipleCookingModeEnabled = dish.IsMultipleCookAvailable && _multipleCookSwitcherPresenter.IsMultipleCookTurnOn;

					if (_multipleCookingModeEnabled)
					{
						var multipleCookResult = await _chefMultipleCookCommand.ExecuteAsync(this, dish.Id, _chefSession.DishSource, childContext, token);
						// On cancellation here the animator never receives the cooked count.
						if (token.IsCancellationRequested)
						{
							return;
						}

						result = multipleCookResult.CommandResult;
						// For example, a cooked count of 3 from the command is handed to the
						// animator, which the flow reads through the holder.
						_multipleCookingAnimator.SetData(multipleCookResult.CookedCount);
					}
					else
					{
						result = await _chefCookCommand.ExecuteAsync(dish.Id, _chefSession.DishSource, childContext, token);
					}
				}

				// The result is handled after the spinner is gone but while the lock is still
				// held.
				if (!token.IsCancellationRequested)
				{
					await ProcessCookResultAsync(dish, result);
				}
			}
		}

		private async Task ProcessCookResultAsync(DishModel dish, ChefApiCommandResult result)
		{
			// Only these four results are handled; any other value does nothing.
			switch (result)
			{
				case ChefApiCommandResult.Maintenance:
					DispatchBubblingEvent(ChefUnderMaintenanceEvent.Default);
					break;
				case ChefApiCommandResult.Closed:
					DispatchBubblingEvent(ChefIsClosedEvent.Default);
					break;
				case ChefApiCommandResult.Failed:
					_eventAggregator.CookingFailed.Raise();
					break;
				case ChefApiCommandResult.Succeed:
					await ProcessSuccessResultAsync(dish);
					break;
			}
		}

		/// <summary>
		/// The ingredients fly from the cooked dish; the cooking flow then runs while the flow
		/// lock is still held, and this completes when the flow has ended (or on stop).
		/// </summary>
		private Task ProcessSuccessResultAsync(DishModel dish)
		{
			InitializeFlyingIngredients(dish);
			// The wait starts before the request is raised, so an end event raised during Raise
			// itself is still caught.
			var flowEnded = _eventAggregator.CookingFlowEnded.WaitSafeAsync(StopToken);
			_eventAggregator.CookingFlowRequested.Raise(dish);
			return flowEnded;
		}

		private void InitializeFlyingIngredients(DishModel dish)
		{
			// Produces one medium image path per ingredient, in the dish's ingredient order.
			var images = dish.Ingredients
				.Select(i => _chefResourcesPathResolver.GetIngredientImagePath(_chefSession.Id, i.Ingredient.Id, ChefResourceSize.Medium))
				.ToArray();
			_flyIngredientsAnimationComponent.SetupIngredientsViews(images);
		}

		private async void OnKitchenOpening()
		{
			await ShowDishAsync(_chefSession.CurrentDish, DishInitialUpdateMode);
		}

		private void OnKitchenClosing()
		{
			_dishDescriptionPresenter.HideDescription();
			_multipleCookSwitcherPresenter.Hide();
		}

		/// <summary>
		/// Uses NoAnimation, and changes that arrive while a flow is running are ignored.
		/// </summary>
		private async void OnDishChanged(DishModel dish)
		{
			if (!_cookingFlowManager.FlowInProgress)
			{
				await ShowDishAsync(dish, ChefDishComponentUpdateMode.NoAnimation);
			}
		}

		private void SetupLightningCookMode(DishModel dish)
		{
			// Lightning mode needs a dish that was cooked before and is ready again. For example,
			// WasCooked true with ReadyToCook false gives off.
			_lightningModeEnabled = dish.WasCooked && dish.ReadyToCook;

			_dishComponent.ToggleLightningMode(_lightningModeEnabled);
		}

		/// <summary>
		/// The impression and the lightning flag are set before the view model is built. The
		/// returned task tracks only the description; the dish and switcher updates are synchronous
		/// calls.
		/// </summary>
		private Task ShowDishAsync(DishModel dish, ChefDishComponentUpdateMode mode)
		{
			ProcessImpression(dish);
			SetupLightningCookMode(dish);

			var viewModel = CreateDishViewModel(dish, mode);
			_dishComponent.ShowDish(viewModel);
			_multipleCookSwitcherPresenter.Setup(dish);

			return _dishDescriptionPresenter.ShowDescriptionAsync(viewModel);
		}

		/// <summary>
		/// FlowInProgress is captured when the model is built. Regular dishes get no banner,
		/// default(DateTime) and no donations.
		/// </summary>
		private ChefDishComponentViewModel CreateDishViewModel(DishModel dish, ChefDishComponentUpdateMode mode)
		{
			var imagePath = _chefResourcesPathResolver.GetDishImagePath(_chefSession.Id, dish.Id, ChefResourceSize.Large);
			var category = dish.Category;

			if (dish is SpecialDishModel specialDish)
			{
				return new ChefDishComponentViewModel(
					category, dish, imagePath, _cookingFlowManager.FlowInProgress, mode, specialDish.RewardBanners.KitchenRewardBanner,
					specialDish.Expiration, specialDish.WithDonations);
			}

			return new ChefDishComponentViewModel(category, dish, imagePath, _cookingFlowManager.FlowInProgress, mode, null, default(DateTime), false);
		}

		/// <summary>
		/// Special dishes always send an impression; regular dishes send one only when ready to
		/// cook.
		/// </summary>
		private void ProcessImpression(DishModel dish)
		{
			if (dish is SpecialDishModel special)
			{
				_chefAnalytics.SendSpecialOpenedImpression(_chefSession.Id, special.Id, special.CookState, _chefSession.UserTier.Id);
			}
			else if (dish.ReadyToCook)
			{
				_chefAnalytics.SendDishOpenedImpression(_chefSession.Id, dish.Id, dish.CookState, _chefSession.UserTier.Id);
			}
		}

		/// <summary>
		/// Async void. It redraws only on the kitchen page with a current dish, otherwise it does
		/// nothing.
		/// </summary>
		private async void UpdateView()
		{
			if (_chefNavigationHolder.CurrentPage == ChefPage.Kitchen && _chefSession.CurrentDish != null)
			{
				await ShowDishAsync(_chefSession.CurrentDish, ChefDishComponentUpdateMode.NoAnimation);
			}
		}

		/// <summary>
		/// The rewards are listed once. For example, with one credits reward and one other reward,
		/// every presenter receives both together with the lightning flag, and the fly-credits task
		/// receives only the credits reward; all of these tasks are awaited together.
		/// </summary>
		private Task CollectRewardsAsync()
		{
			var dishCookedRewards = _rewardsManager.List(RewardEvent.ChefDishCooked).ToArray();
			var handleRewardsTasks = _handleRewardsPresenters
				.Select(t => t.HandleRewardsAsync(dishCookedRewards, _lightningModeEnabled))
				.ToList();

			var creditsRewards = dishCookedRewards.Where(r => r.Type == RewardType.Credits).ToList();
			var flyCreditsTask = ProcessFlyCreditsAsync(creditsRewards);
			handleRewardsTasks.Add(flyCreditsTask);

			return Task.WhenAll(handleRewardsTasks);
		}

		private async Task ProcessFlyCreditsAsync(IReadOnlyCollection<RewardModel> creditsRewards)
		{
			// With no credits rewards, nothing is claimed or animated.
			if (creditsRewards.IsNullOrEmpty())
			{
				return;
			}

			// The credits are claimed inside the registration, and it is disposed only after the
			// animator's Result completes.
			using (await _chefCollectCreditsAnimator.RegisterAnimationAsync(
				ChefCollectCreditsAnimationMode.RegularCookAnimation,
				w => _flyCreditsAnimationComponent.PlayAnimationAsync(w, _dishComponent.FlyAnimationsCanvas, StopToken),
				ViewContext, StopToken))
			{
				_rewardsManager.ClaimRewards(creditsRewards);
				await _chefCollectCreditsAnimator.Result;
			}
		}

		private void OnCookingStarted()
		{
			SendChefFlowNotice(ChefFlowAction.Started);
		}

		private void OnCookingEnded()
		{
			SendChefFlowNotice(ChefFlowAction.Finished);
		}

		private void SendChefFlowNotice(ChefFlowAction action)
		{
			_chefAnalytics.SendChefFlowNotice(
				_chefSession.Id, ChefFlow.Cooking, action,
				$"dishId: {_chefSession.CurrentDish?.Id}, lightningModeEnabled:{_lightningModeEnabled}");
		}

		/// <summary>
		/// Expanding the menu hides the description and collapsing it shows the description again;
		/// these handlers run regardless of flow state.
		/// </summary>
		private void OnMenuExpanded()
		{
			_dishDescriptionPresenter.HideDescription();
		}

		private void OnMenuCollapsed()
		{
			_dishDescriptionPresenter.ShowDescription();
		}
	}
}
