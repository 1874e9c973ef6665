/*
 * Drives the kitchen dish menu: it builds the view from session-specific resource paths and fills
 * it with a table of the current category's dishes. It shows, hides, expands or collapses that
 * view as the kitchen opens or closes, as dishes change and as buttons or events ask. On
 * initialize it hands its menu operations to the cooking-flow data holder as delegates, so the
 * cooking flow can save the expand state, collapse the menu, refresh it, restore it and play the
 * category unlock sequence. It clears those delegates on dispose. Most view transitions run inside
 * the select-dish locker's Lock scope, and _menuVisible records whether the collapsed menu is
 * already showing.
 */
using System;
using System.Threading.Tasks;
using BB.Assets;
using BB.Commands;
using BB.Controllers;
using BB.Features.Chef.Domain.Models;
using BB.Features.Chef.Domain.Sessions;
using BB.Features.Chef.Infrastructure;
using BB.Features.Chef.Infrastructure.Analytics;
using BB.Features.Chef.Popup.Common;
using BB.Features.Chef.Popup.Common.Menu;
using BB.Features.Chef.Popup.Common.Menu.Item;
using BB.Features.Chef.Popup.Common.Menu.Navigation;
using BB.Features.Chef.Popup.Main.CookingFlow.Infrastructure;
using BB.Features.Chef.Popup.Main.Infrastructure;
using BB.Features.Chef.Popup.Main.Menu;
using BB.Features.Chef.Popup.Main.Menu.Kitchen;
using BB.Features.Chef.Popup.Main.Menu.Kitchen.Item;
using BB.Features.Chef.Popup.Main.Menu.Main;
using BB.Features.Infra;
using Monosyne.MVC;
using Index = Monosyne.MVC.Index;

namespace BB.Features.Chef.Popup.Main.Menu.Kitchen
{
    internal class ChefKitchenMenuController : ChefMainPageMenuControllerBase<IChefKitchenMenuView>
    {
        private readonly IUiFactory _uiFactory;
        private readonly IChefResourcesPathResolver _pathResolver;
        private readonly ChefSession _chefSession;
        private readonly ChefEventAggregator _chefEventAggregator;
        private readonly ISelectDishLocker _selectDishLocker;
        private readonly IChefAnalytics _chefAnalytics;
        private readonly IChefCookingFlowDataHolder _cookingFlowDataHolder;
        private readonly IChefCookingFlowManager _cookingFlowManager;
        private readonly IChefKitchenMenuTableDataModelFactory _tableDataModelFactory;
        /// <summary>
        /// Set true by ShowMenuCollapsedAsync and false by HideMenu; ProcessDish reads it so the
        /// collapsed menu is shown once until it is hidden again.
        /// </summary>
        private bool _menuVisible;
        /// <summary>
        /// Snapshot written by SaveExpandingStateForCooking and read by RestoreAfterCookingAsync.
        /// </summary>
        private bool _savedMenuExpanded;

        public ChefKitchenMenuController(
            IUiFactory uiFactory,
            IChefResourcesPathResolver pathResolver,
            ChefSession chefSession,
            ChefEventAggregator chefEventAggregator,
            ChefMainPageParameters chefMainPageParameters,
            IChefCookingFlowDataHolder cookingFlowDataHolder,
            IChefCookingFlowManager cookingFlowManager,
            IChefAnalytics chefAnalytics,
            IChefKitchenMenuTableDataModelFactory tableDataModelFactory,
            IChefMenuNavigationPresenter navigationPresenter,
            IChefMenuPromoPresenter promoPresenter,
            ICreateControllerCommand createControllerCommand
        ) : base(
            chefEventAggregator, 
            chefMainPageParameters,
            chefSession,
            chefAnalytics,
            navigationPresenter,
            promoPresenter,
            createControllerCommand
        )
        {
            _uiFactory = uiFactory;
            _pathResolver = pathResolver;
            _chefSession = chefSession;
            _chefEventAggregator = chefEventAggregator;
            _cookingFlowDataHolder = cookingFlowDataHolder;
            _cookingFlowManager = cookingFlowManager;
            _chefAnalytics = chefAnalytics;
            _tableDataModelFactory = tableDataModelFactory;
            // The locker is taken from the page parameters rather than injected on its own.
            _selectDishLocker = chefMainPageParameters.SelectDishLocker;
        }

        protected override void OnInitialize()
        {
            base.OnInitialize();

            // These delegates let the cooking flow call into this controller; they stay assigned
            // until OnDispose sets them back to null.
            _cookingFlowDataHolder.PlayKitchenMenuUnlock = PlayUnlockAnimationAsync;
            _cookingFlowDataHolder.UpdateKitchenMenuForCooking = UpdateKitchenMenuForCooking;
            _cookingFlowDataHolder.SaveKitchenMenuStateForCooking = SaveExpandingStateForCooking;
            _cookingFlowDataHolder.CollapseKitchenMenuForCooking = CollapseForCookingAsync;
            _cookingFlowDataHolder.RestoreKitchenMenuAfterCooking = RestoreAfterCookingAsync;
            _cookingFlowDataHolder.ExpandKitchenMenu = ExpandAsync;
            _cookingFlowDataHolder.UpdateKitchenMenu = UpdateKitchenMenu;
        }

        protected override void OnStart()
        {
            base.OnStart();
            // Paired with the unsubscribes in OnStop, so handlers are attached only between start
            // and stop.
            MenuView.ExpandBtnClicked += OnExpandClicked;
            _chefEventAggregator.MenuExpandRequested.Subscribe(OnMenuExpandRequested);
        }

        protected override void OnStop()
        {
            MenuView.ExpandBtnClicked -= OnExpandClicked;
            _chefEventAggregator.MenuExpandRequested.Unsubscribe(OnMenuExpandRequested);
            base.OnStop();
        }

        protected override void OnDispose()
        {
            // Clearing the delegates keeps the holder from calling into a disposed controller.
            _cookingFlowDataHolder.PlayKitchenMenuUnlock = null;
            _cookingFlowDataHolder.UpdateKitchenMenuForCooking = null;
            _cookingFlowDataHolder.SaveKitchenMenuStateForCooking = null;
            _cookingFlowDataHolder.CollapseKitchenMenuForCooking = null;
            _cookingFlowDataHolder.RestoreKitchenMenuAfterCooking = null;
            _cookingFlowDataHolder.ExpandKitchenMenu = null;
            _cookingFlowDataHolder.UpdateKitchenMenu = null;
            base.OnDispose();
        }
        
        protected override void OnKitchenClosing()
        {
            HideMenu(true);
        }

        protected override void OnKitchenOpening()
        {
            // Special dishes never get the kitchen menu; any other dish is opened and the menu
            // shown collapsed.
            if (_chefSession.CurrentDish.IsSpecial())
            {
                HideMenu(true);
            }
            else
            {
                ProcessDish(_chefSession.CurrentDish, true);
            }
        }

        protected override void OnDishChanged(DishModel dish)
        {
            // While a cooking flow runs, dish changes do not reopen the menu; the flow updates it
            // through the delegates set in OnInitialize.
            if (!_cookingFlowManager.FlowInProgress)
            {
                ProcessDish(dish, true);
            }
        }

        protected override void OnSameDishClicked(DishModel dish)
        {
            ProcessDish(dish, false);
        }

        protected override void OnChefDataUpdated(ChefDataUpdatedEventMode eventMode)
        {
            base.OnChefDataUpdated(eventMode);

            if (!_cookingFlowManager.FlowInProgress)
            {
                // Data refreshes are skipped during a cooking flow for the same reason.
                UpdateMenuView(true, true);
            }
        }

        protected override void CreateMenuView()
        {
            // The view and its three item views (regular, featured, secret) are resolved per chef
            // session id; the three paths match the three view-model kinds the table factory
            // produces.
            MenuView = _uiFactory.Create<IChefKitchenMenuView>(_pathResolver.GetKitchenMenuViewPath(_chefSession.Id), true);
            MenuView.Configure(
                _pathResolver.GetKitchenMenuDishViewPath(_chefSession.Id),
                _pathResolver.GetKitchenMenuFeaturedDishViewPath(_chefSession.Id),
                _pathResolver.GetKitchenMenuSecretDishViewPath(_chefSession.Id)
            );
        }

        protected override async Task RestoreSessionStateAsync()
        {
            if (_chefSession.CurrentDish.IsSpecial())
            {
                // Hides without animation, unlike the animated hide on kitchen close.
                HideMenu(false);
            }
            else if (_chefSession.CurrentDish != null)
            {
                using (_selectDishLocker.Lock())
                {
                    OpenDish(_chefSession.CurrentDish, false);
                    // Reset first so ShowMenuCollapsedAsync marks the menu visible again; the
                    // collapsed show is forced to animate.
                    _menuVisible = false;
                    await ShowMenuCollapsedAsync(true);
                }
            }
            else
            {
                HideMenu(false);
            }
        }

        protected override AbstractTableModel CreateTableDataModel()
        {
            return _tableDataModelFactory.Create();
        }

        protected override void OnCategoryChanged(CategoryModel category)
        {
            // Sends both analytics events, opens the category's highlighted dish through a
            // bubbling click event and raises UnlockedKitchenCategoryClicked with the category's
            // OrderId.
            SendCategoryClicked(category);
            SendCategorySetClicked(category);
            DispatchBubblingEvent(new DishClickedEvent(category.HighlightedDish, ChefDishOpenSource.RoomTip));
            _chefEventAggregator.UnlockedKitchenCategoryClicked.Raise(category.OrderId);
        }

        protected override void OnDishClicked(DishModel dish)
        {
            _chefAnalytics.SendKitchenMenuDishClicked(_chefSession.Id, dish.Id, dish.CookState,
                dish.Promo != null && dish.Promo.EndTime > Time.Now);
            DispatchBubblingEvent(new DishClickedEvent(dish, ChefDishOpenSource.RoomTip));
        }

        protected void HideMenu(bool animated)
        {
            _menuVisible = false;
            MenuView.Hide(animated);
        }

        private void SaveExpandingStateForCooking()
        {
            // Must run before CollapseForCookingAsync; otherwise the snapshot would always read
            // collapsed.
            _savedMenuExpanded = MenuView.IsExpanded;
        }

        private Task CollapseForCookingAsync()
        {
            return MenuView.IsExpanded ? CollapseAsync() : Task.CompletedTask;
        }

        /// <summary>
        /// Returns the menu to the snapshot state: saved expanded and now collapsed expands, saved
        /// collapsed and now expanded collapses, and a match does nothing.
        /// </summary>
        private Task RestoreAfterCookingAsync()
        {
            if (_savedMenuExpanded)
            {
                return MenuView.IsExpanded ? Task.CompletedTask : ExpandAsync();
            }
            return MenuView.IsExpanded ? CollapseAsync() : Task.CompletedTask;
        }

        private void OnMenuExpandRequested()
        {
            // Already expanded means the request is ignored, so MenuExpanded is not raised a
            // second time.
            if (!MenuView.IsExpanded)
            {
                ExpandAsync();
            }
        }
        
        private void OnExpandClicked()
        {
            // The button toggles; the returned task is not awaited.
            if (MenuView.IsExpanded)
            {
                CollapseAsync();
            }
            else
            {
                ExpandAsync();
            }
        }

        private void OpenDishInternal(DishModel dish, bool animateDishes)
        {
            var currentCategory = _chefSession.Restaurant.GetDisplayCategoryForDish(dish);
            // If the dish's display category is already open only the selection mark moves;
            // otherwise the whole category is opened.
            if (currentCategory.OrderId == OpenedCategoryOrderId)
            {
                MarkDish(dish.Id);
            }
            else
            {
                OpenCategoryInternal(currentCategory, animateDishes);
            }
        }
        
        private void UpdateKitchenMenuForCooking()
        {
            UpdateMenuView(false, false);
        }
        
        private async Task PlayUnlockAnimationAsync()
        {
            // Both categories are read before any await, so the sequence uses the values current
            // when it was started.
            CategoryModel completedCategory = _chefSession.Restaurant.LastCompletedCategory;
            CategoryModel unlockedCategory = _chefSession.Restaurant.LatestUnlockedCategory;
            if (!MenuView.IsExpanded)
            {
                await ExpandAsync();
                // After each await the sequence stops if IsControllerDead is set, so no further
                // view calls are made.
                if (IsControllerDead)
                    return;
            }

            await NavigationPresenter.PlayCompleteCategoryAsync(completedCategory, StopToken);
            if (IsControllerDead)
                return;

            await NavigationPresenter.PlayUnlockCategoryAsync(unlockedCategory, StopToken);
            if (IsControllerDead)
                return;

            // After the complete and unlock animations, the unlocked category's highlighted dish
            // is opened, the category is opened with animation and the swipe light plays last.
            DispatchBubblingEvent(new DishClickedEvent(unlockedCategory.HighlightedDish, ChefDishOpenSource.RoomTip));
            await OpenCategoryInternalAsync(unlockedCategory, true);
            if (IsControllerDead)
                return;

            await PlayCategorySwipeLightAsync();
        }
        
        private void UpdateKitchenMenu()
        {
            UpdateMenuView(true, true);
        }
        
        private Task PlayCategorySwipeLightAsync()
        {
            return MenuView.PlayCategorySwipeLightAsync(StopToken);
        }

        /// <summary>
        /// async void, so callers cannot await it; the lock stays held until the collapsed show
        /// finishes.
        /// </summary>
        private async void ProcessDish(DishModel dish, bool shouldOpen)
        {
            using (_selectDishLocker.Lock())
            {
                if (shouldOpen)
                {
                    OpenDish(dish, true);
                }

                // Shows the collapsed menu only if it is not already visible and the dish is not
                // special.
                if (!_menuVisible && !dish.IsSpecial())
                {
                    await ShowMenuCollapsedAsync();
                }
            }
        }

        private void OpenDish(DishModel dish, bool animateDishes)
        {
            OpenDishInternal(dish, animateDishes);
        }

        private Task ShowMenuCollapsedAsync(bool forceAnimation = false)
        {
            // The flag is set before the view animates, so a second ProcessDish during the
            // animation does not show the menu again.
            _menuVisible = true;
            return MenuView.ShowCollapsedAsync(StopToken, forceAnimation);
        }

        private async Task ExpandAsync()
        {
            using (_selectDishLocker.Lock())
            {
                // MenuExpanded is raised before the expand animation starts, not after it ends.
                _chefEventAggregator.MenuExpanded.Raise();
                await MenuView.ExpandAsync(StopToken);
            }
        }

        private async Task CollapseAsync()
        {
            using (_selectDishLocker.Lock())
            {
                // MenuCollapsed is likewise raised before the collapse animation.
                _chefEventAggregator.MenuCollapsed.Raise();
                await MenuView.CollapseAsync(StopToken);
            }
        }
        
        private void MarkDish(int dishId)
        {
            // Visits every row in column 0 and sets Selected only where the dish id matches,
            // clearing the rest; with rows for ids 5, 7 and 9 and dishId 7, only the second row
            // ends up selected.
            for (int j = 0; j < DishesTableModel.RowsCount; j++)
            {
                var dish = (ChefMenuDishViewModel) DishesTableModel.Data(new Index(j, 0));
                dish.Selected = dish.Dish.Id == dishId;
            }

            DishesTableModel.Invalidate(0);
        }
    }
}
