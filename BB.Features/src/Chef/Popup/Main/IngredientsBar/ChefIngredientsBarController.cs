/*
 * Connects the chef ingredient bar to the chef session, the event aggregator and the cooking flow.
 * OnInitialize builds the bar through the factory with the kitchen ingredient template and hands
 * its operations to the cooking-flow holder and the tutorial informer. OnStart creates the shared
 * cancellation source, subscribes to chef events and the bar's click event, then restores the bar
 * for the current page; OnStop and OnDispose undo these steps. Dish, data and kitchen events
 * rebuild CurrentIngredients and push them to the bar as an instant update, a switch, a show or a
 * cook animation; each cancels the previous animation through the shared source, and the show,
 * hide and switch paths hold the dish-selection lock meanwhile. Clicks and popup requests open the
 * ingredient info popup with the current ingredients.
 */
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using BB.Assets;
using BB.Commands;
using BB.Controllers;
using BB.Features.Chef.Common;
using BB.Features.Chef.Domain.Models;
using BB.Features.Chef.Domain.Sessions;
using BB.Features.Chef.Infrastructure;
using BB.Features.Chef.Popup.Common;
using BB.Features.Chef.Popup.IngredientInfoPopup;
using BB.Features.Chef.Popup.Infrastructure;
using BB.Features.Chef.Popup.Main.CookingFlow.Infrastructure;
using BB.Features.Chef.Popup.Main.Infrastructure;
using BB.Features.Chef.Popup.Main.Navigation;
using BB.Features.Chef.Popup.SpecialDishStampCard;
using BB.Features.Chef.Popup.Tutorial.Infrastructure.TutorialViewInformers;
using BB.Utils;
using Core.Utils;
using Monosyne.Scene.V3;

namespace BB.Features.Chef.Popup.Main.IngredientsBar
{
    /// <summary>
    /// Keeps the ingredient bar in step with the current dish, kitchen open/close and menu moves,
    /// and opens the ingredient info popup.
    /// </summary>
    internal class ChefIngredientsBarController : ControllerBase
    {
        /// <summary>
        /// Called once in OnInitialize with the controller's canvas to create the bar.
        /// </summary>
        private readonly Func<ContainerNode, IChefIngredientsBarComponent> _ingredientsBarComponentFactory;
        private readonly IChefResourcesPathResolver _chefResourcesPathResolver;
        private readonly ChefSession _chefSession;
        private readonly IChefOpenIngredientPopupCommand _chefOpenIngredientPopupCommand;
        private readonly ChefEventAggregator _chefEventAggregator;
        private readonly IChefCookingFlowDataHolder _cookingFlowDataHolder;
        private readonly IChefNavigationHolder _chefNavigationHolder;
        /// <summary>
        /// Lock() returns a disposable held across show, hide and switch animations; the using
        /// blocks release it even when the animation is cancelled or throws.
        /// </summary>
        private readonly ISelectDishLocker _selectDishLocker;
        private readonly IChefIngredientsBarTutorialViewInformer _ingredientsBarComponentInformer;

        /// <summary>
        /// Shared by every show, hide and switch; each new one cancels the one before, so only the
        /// latest animation is awaited.
        /// </summary>
        protected RepeatableLinkedCancellationTokenSource IngredientsShowingCancellationTokenSource;

        /// <summary>
        /// The view models last built from a dish, in the dish's ingredient order; null until the
        /// first dish is shown.
        /// </summary>
        protected ChefIngredientKitchenViewModel[] CurrentIngredients;

        /// <summary>
        /// Created in OnInitialize, so OnStart, OnStop and every handler depend on initialization
        /// having run first.
        /// </summary>
        protected IChefIngredientsBarComponent IngredientsBar;

        public ChefIngredientsBarController(Func<ContainerNode, IChefIngredientsBarComponent> ingredientsBarComponentFactory,
            IChefResourcesPathResolver chefResourcesPathResolver, ChefSession chefSession,
            IChefOpenIngredientPopupCommand chefOpenIngredientPopupCommand,
            ChefEventAggregator chefEventAggregator, ChefMainPageParameters chefMainPageParameters, IChefCookingFlowDataHolder cookingFlowDataHolder,
            IChefNavigationHolder chefNavigationHolder, IChefIngredientsBarTutorialViewInformer ingredientsBarComponentInformer)
        {
            _ingredientsBarComponentFactory = ingredientsBarComponentFactory;
            _chefResourcesPathResolver = chefResourcesPathResolver;
            _chefSession = chefSession;
            _chefOpenIngredientPopupCommand = chefOpenIngredientPopupCommand;
            _chefEventAggregator = chefEventAggregator;
            _cookingFlowDataHolder = cookingFlowDataHolder;
            _chefNavigationHolder = chefNavigationHolder;
            // Only the lock is kept from the page parameters.
            _selectDishLocker = chefMainPageParameters.SelectDishLocker;
            _ingredientsBarComponentInformer = ingredientsBarComponentInformer;
        }

        protected override void OnInitialize()
        {
            // The ingredient template path is resolved from the session id with the Kitchen
            // template type before any data is bound.
            IngredientsBar = _ingredientsBarComponentFactory.Invoke(Canvas)
                .WithIngredientTemplate(_chefResourcesPathResolver.GetIngredientTemplatePath(_chefSession.Id, ChefIngredientTemplateType.Kitchen));

            // The tutorial informer gets the same bar instance; OnDispose sets it back to null.
            _ingredientsBarComponentInformer.IngredientsBar = IngredientsBar;

            // Exposes bar operations to the cooking flow; cleared again on dispose so the holder
            // keeps no reference to this controller.
            _cookingFlowDataHolder.UpdateIngredientsBar = UpdateIngredientsForCookingAsync;
            _cookingFlowDataHolder.ShowIngredientsBar = ShowIngredientsAsync;
            _cookingFlowDataHolder.HideIngredientsBar = HideIngredientsAsync;
            // This method group is bound to the current IngredientsBar instance, not looked up on
            // each call.
            _cookingFlowDataHolder.GetIngredientsNodes = IngredientsBar.GetIngredientsNodes;
        }

        protected override void OnStart()
        {
            // Linked to StopToken, so stopping the controller also cancels any running bar
            // animation; a new source is created on every start.
            IngredientsShowingCancellationTokenSource = new RepeatableLinkedCancellationTokenSource(StopToken);

            _chefEventAggregator.ChefDataUpdated.Subscribe(OnChefDataUpdated);
            _chefEventAggregator.DishChanged.Subscribe(OnDishChanged);
            _chefEventAggregator.KitchenOpening.Subscribe(OnKitchenOpening);
            _chefEventAggregator.KitchenClosing.Subscribe(OnKitchenClosing);
            _chefEventAggregator.MenuExpanded.Subscribe(OnMenuExpanded);
            _chefEventAggregator.MenuCollapsed.Subscribe(OnMenuCollapsed);
            _chefEventAggregator.IngredientInfoPopupRequested.Subscribe(OnShowIngredientInfoPopupRequested);

            // Bar clicks and aggregator popup requests both end in OpenIngredientInfoPopupAsync.
            IngredientsBar.IngredientClicked += OnIngredientClicked;
            
            // Async void: OnStart returns before the restore finishes, so IngredientsBarReady is
            // raised later.
            RestoreSessionState();
        }

        protected override void OnStop()
        {
            // Handlers left on the ready event are cleared so none carries over into the next
            // start.
            _chefEventAggregator.IngredientsBarReady.Clear();
            
            _chefEventAggregator.ChefDataUpdated.Unsubscribe(OnChefDataUpdated);
            _chefEventAggregator.DishChanged.Unsubscribe(OnDishChanged);
            _chefEventAggregator.KitchenOpening.Unsubscribe(OnKitchenOpening);
            _chefEventAggregator.KitchenClosing.Unsubscribe(OnKitchenClosing);
            _chefEventAggregator.MenuExpanded.Unsubscribe(OnMenuExpanded);
            _chefEventAggregator.MenuCollapsed.Unsubscribe(OnMenuCollapsed);
            _chefEventAggregator.IngredientInfoPopupRequested.Unsubscribe(OnShowIngredientInfoPopupRequested);
            
            // Unsubscribes the same handlers OnStart added, so a restart does not register them
            // twice.
            IngredientsBar.IngredientClicked -= OnIngredientClicked;
        }

        protected override void OnDispose()
        {
            // Dispose clears every reference handed out in OnInitialize.
            _ingredientsBarComponentInformer.IngredientsBar = null;

            _cookingFlowDataHolder.UpdateIngredientsBar = null;
            _cookingFlowDataHolder.ShowIngredientsBar = null;
            _cookingFlowDataHolder.HideIngredientsBar = null;
            _cookingFlowDataHolder.GetIngredientsNodes = null;
        }

        private ChefIngredientKitchenViewModel[] CreateIngredientKitchenViewModels(DishModel dish)
        {
            // One view model per dish ingredient, in dish order; for example, a dish with 3
            // ingredients yields 3 view models with medium image paths, and a dish with a null
            // category is treated as unlocked.
            return dish.Ingredients.Select(dishIngredientModel => new ChefIngredientKitchenViewModel(dishIngredientModel,
                    _chefResourcesPathResolver.GetIngredientImagePath(_chefSession.Id, dishIngredientModel.Ingredient.Id, ChefResourceSize.Medium), 
                    dish.Category?.IsLocked ?? false))
                .ToArray();
        }

        /// <summary>
        /// Cancellation swallows only its own token's cancel; any other failure still propagates.
        /// </summary>
        private static async Task WrapWithCancellationAsync(Func<Task> func, CancellationToken token)
        {
            // Only cancellation of this token is absorbed; an OperationCanceledException while the
            // token is not cancelled still propagates to the caller.
            try
            {
                await func().WithFastCancellation(token);
            }
            catch (OperationCanceledException) when (token.IsCancellationRequested)
            {
                // ignored
            }
        }

        private Task ShowDishIngredientsAsync(DishModel dish)
        {
            // Special dishes first set up their extra animation state for the ingredient count,
            // then follow the regular path.
            if (dish.IsSpecial())
            {
                IngredientsBar.SetupForSpecialDish(dish.Ingredients.Count);
            }

            // Special and regular dishes share the same show path once the special state is set.
            return ShowRegularDishIngredientsAsync(dish);
        }

        /// <summary>
        /// Ready is raised even when nothing was shown, so anything waiting on it always gets the
        /// signal.
        /// </summary>
        private async void RestoreSessionState()
        {
            // On any other page, or with no current dish, nothing is shown.
            if (_chefNavigationHolder.CurrentPage == ChefPage.Kitchen && _chefSession.CurrentDish != null)
            {
                await ShowDishIngredientsAsync(_chefSession.CurrentDish);
            }

            _chefEventAggregator.IngredientsBarReady.Raise();
        }

        private async void OnChefDataUpdated(ChefDataUpdatedEventMode eventMode)
        {
            // Cook results are skipped here; the cooking flow applies them with animation through
            // UpdateIngredientsBar.
            if (eventMode != ChefDataUpdatedEventMode.CookDataReceived)
            {
                // Chef data changes other than cook results rebuild the table and replay the show
                // animation without a cook animation.
                await UpdateIngredientsAsync(false);
            }
        }

        private Task UpdateIngredientsForCookingAsync()
        {
            // True selects the cook animation, which updates amounts on the existing views without
            // replacing the table model.
            return UpdateIngredientsAsync(true);
        }

        private async Task UpdateIngredientsAsync(bool animated)
        {
            // With no current dish the call does nothing, not even cancelling a running animation.
            if (_chefSession.CurrentDish != null)
            {
                IngredientsShowingCancellationTokenSource.Cancel();

                CurrentIngredients = CreateIngredientKitchenViewModels(_chefSession.CurrentDish);

                if (animated)
                {
                    // The bar matches visible views to this array by position, so it relies on the
                    // dish still having at least as many ingredients as visible views.
                    await WrapWithCancellationAsync(() => IngredientsBar.UpdateIngredientsWithCookAnimationAsync(CurrentIngredients), IngredientsShowingCancellationTokenSource.Token);
                }
                else
                {
                    // A new table model is built, so the bar rebinds its data and layout before
                    // animating.
                    await WrapWithCancellationAsync(() => IngredientsBar.UpdateAndShowIngredientsAsync(new ChefIngredientsKitchenTableModel(CurrentIngredients)), IngredientsShowingCancellationTokenSource.Token);
                }
            }
        }

        /// <summary>
        /// Async void: callers do not wait for the switch, and the lock and the
        /// IngredientsBarUpdated event follow the awaited animation.
        /// </summary>
        private async void OnDishChanged(DishModel dish)
        {
            // Cancel before rebuilding so an earlier animation cannot overwrite the new dish.
            IngredientsShowingCancellationTokenSource.Cancel();

            CurrentIngredients = CreateIngredientKitchenViewModels(dish);

            var ingredientsDataModel = new ChefIngredientsKitchenTableModel(CurrentIngredients);
            // IsVisible is set by the bar's Reset and cleared at the start of HideAsync.
            if (IngredientsBar.IsVisible)
            {
                // Dish selection stays locked for the whole switch animation.
                using (_selectDishLocker.Lock())
                {
                    await WrapWithCancellationAsync(() => IngredientsBar.SwitchIngredientsAsync(ingredientsDataModel), IngredientsShowingCancellationTokenSource.Token);
                }
            }
            else
            {
                // A hidden bar only swaps its data, with no animation.
                IngredientsBar.UpdateIngredients(ingredientsDataModel);
            }
            // Raised after either branch, including when the switch was cancelled.
            _chefEventAggregator.IngredientsBarUpdated.Raise();
        }

        private async void OnKitchenOpening()
        {
            // The kitchen always opens with the plain layout, whatever the menu state was before.
            IngredientsBar.ResetIngredientsPositionType();
            // The bar is reset and shown for the session's current dish, including the
            // special-dish setup.
            await ShowDishIngredientsAsync(_chefSession.CurrentDish);
        }
        
        private async void OnKitchenClosing()
        {
            // Goes through the same cancellable, locked hide as the cooking flow's
            // HideIngredientsBar.
            await HideIngredientsAsync();
        }

        private async Task ShowIngredientsAsync()
        {
            // Cancel runs before the new show starts, so a still-running switch, hide or update
            // stops awaiting.
            IngredientsShowingCancellationTokenSource.Cancel();
            using (_selectDishLocker.Lock())
            {
                // ShowAsync resets the bar to "bar_on" and plays the switch-on animation on the
                // views already bound.
                await WrapWithCancellationAsync(IngredientsBar.ShowAsync, IngredientsShowingCancellationTokenSource.Token);
            }
        }

        private async Task HideIngredientsAsync()
        {
            IngredientsShowingCancellationTokenSource.Cancel();
            using (_selectDishLocker.Lock())
            {
                // The bar is set to "bar_off" only after its views finish hiding; if cancelled,
                // the wait ends early.
                await WrapWithCancellationAsync(IngredientsBar.HideAsync, IngredientsShowingCancellationTokenSource.Token);
            }
        }

        private async void OnMenuExpanded()
        {
            // Menu moves are neither cancelled through the shared source nor locked, and use the
            // column count of the bar's current table model.
            await IngredientsBar.MoveRightAsync();
        }

        private async void OnMenuCollapsed()
        {
            // Clears the bar's open-layout flag, so later placements use the plain layout.
            await IngredientsBar.MoveLeftAsync();
        }

        private void OnIngredientClicked(ChefIngredientKitchenViewModel ingredientViewModel)
        {
            // The returned task is not awaited; the popup runs on its own.
            OpenIngredientInfoPopupAsync(ingredientViewModel.DishIngredient.Ingredient.Id);
        }

        private async Task ShowRegularDishIngredientsAsync(DishModel dish)
        {
            // Cancelled before CurrentIngredients is replaced, so an older animation cannot finish
            // with the new data.
            IngredientsShowingCancellationTokenSource.Cancel();

            CurrentIngredients = CreateIngredientKitchenViewModels(dish);
            var ingredientsDataModel = new ChefIngredientsKitchenTableModel(CurrentIngredients);
            using (_selectDishLocker.Lock())
            {
                // Reset runs inside the lock so the state change and the show happen as one step.
                IngredientsBar.Reset();
                // Sets the data, places the layout for its column count and plays each view's show
                // animation.
                await WrapWithCancellationAsync(() => IngredientsBar.UpdateAndShowIngredientsAsync(ingredientsDataModel), IngredientsShowingCancellationTokenSource.Token);
            }
        }

        private void OnShowIngredientInfoPopupRequested(int ingredientId)
        {
            // The returned task is not awaited here either.
            OpenIngredientInfoPopupAsync(ingredientId);
        }

        private async Task OpenIngredientInfoPopupAsync(int ingredientId)
        {
            // The child view context is disposed once the popup command completes.
            using (var viewContext = ViewContext.CreateChild())
            {
                // Passes the ingredient of every current view model, in bar order, together with
                // the requested id and the child view context.
                await _chefOpenIngredientPopupCommand.ExecuteAsync(this,
                    CurrentIngredients.Select(i => i.DishIngredient.Ingredient).ToArray(), viewContext,
                    ingredientId);
            }
        }
    }
}
