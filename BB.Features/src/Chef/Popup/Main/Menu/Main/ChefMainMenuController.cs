/*
 * Drives the chef popup's main menu: the list of dishes for the current category, its reward and
 * progress display, and idle highlight animations. It builds the view from paths resolved for the
 * session id and restores what it shows from the session state. It hooks into the shared event
 * aggregator and the view's events between start and stop. It reacts to the kitchen opening and
 * closing and to category, dish and data changes reported by the base controller. The dish list it
 * receives in UpdateDishes is cached and reused each time the light-swipe animation is restarted.
 */
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using BB.Assets;
using BB.Assets.Components;
using BB.Commands;
using BB.Features.Chef.Domain.Models;
using BB.Features.Chef.Domain.Sessions;
using BB.Features.Chef.Infrastructure;
using BB.Features.Chef.Infrastructure.Analytics;
using BB.Features.Chef.Popup.Common;
using BB.Features.Chef.Popup.Common.Menu.Navigation;
using BB.Features.Chef.Popup.Common.Presenters;
using BB.Features.Chef.Popup.Infrastructure;
using BB.Features.Chef.Popup.Main.Common;
using BB.Features.Chef.Popup.Tutorial.Infrastructure;
using BB.Features.Chef.Popup.Tutorial.Infrastructure.TutorialViewInformers;
using BB.Features.Models.Rewards;
using BB.Utils;
using ContentSystem;
using Monosyne.MVC;

namespace BB.Features.Chef.Popup.Main.Menu.Main
{
    internal class ChefMainMenuController : ChefMainPageMenuControllerBase<IChefMainMenuView>
    {
        private readonly IUiFactory _uiFactory;
        private readonly IChefResourcesPathResolver _pathResolver;
        private readonly ChefSession _chefSession;
        private readonly IChefMenuTutorialViewInformer _menuViewInformer;
        private readonly IChefAnalytics _chefAnalytics;
        private readonly IChefDisplayRewardPresenter[] _rewardPresenters;
        private readonly IChefNavigationHolder _navigationHolder;
        private readonly ChefEventAggregator _eventAggregator;
        private readonly IChefMainMenuTableDataModelFactory _tableDataModelFactory;
        private readonly IDynamicEffectsService _dynamicEffectsService;
        private readonly IChefTutorialStepsHolder _tutorialStepsHolder;

        /// <summary>
        /// Copy of the latest dish list from UpdateDishes; UpdateIdleAnimationStates reads it, so
        /// it reflects whatever category was last shown.
        /// </summary>
        private DishModel[] _dishModels;

        public ChefMainMenuController(
            IUiFactory uiFactory,
            IChefResourcesPathResolver pathResolver,
            ChefSession chefSession,
            ChefEventAggregator chefEventAggregator,
            IChefMenuTutorialViewInformer menuViewInformer,
            ChefMainPageParameters chefMainPageParameters,
            IChefAnalytics chefAnalytics,
            IChefDisplayRewardPresenter[] rewardPresenters,
            IChefNavigationHolder navigationHolder,
            IChefMainMenuTableDataModelFactory tableDataModelFactory,
            IDynamicEffectsService dynamicEffectsService,
            IChefMenuNavigationPresenter navigationPresenter,
            IChefMenuPromoPresenter promoPresenter,
            ICreateControllerCommand createControllerCommand,
            IChefTutorialStepsHolder tutorialStepsHolder) : base(chefEventAggregator, chefMainPageParameters, chefSession, chefAnalytics,
            navigationPresenter, promoPresenter, createControllerCommand)
        {
            _uiFactory = uiFactory;
            _pathResolver = pathResolver;
            _chefSession = chefSession;
            _menuViewInformer = menuViewInformer;
            _chefAnalytics = chefAnalytics;
            _rewardPresenters = rewardPresenters;
            _navigationHolder = navigationHolder;
            _tableDataModelFactory = tableDataModelFactory;
            _dynamicEffectsService = dynamicEffectsService;
            _tutorialStepsHolder = tutorialStepsHolder;
            _eventAggregator = chefEventAggregator;
        }

        protected override void OnInitialize()
        {
            base.OnInitialize();
            // Gives the tutorial informer a reference to the menu view; OnDispose sets it back to
            // null before the base dispose runs.
            _menuViewInformer.Menu = MenuView;
        }

        protected override void OnStart()
        {
            // Reward presenters are attached to the menu content before base.OnStart runs.
            _rewardPresenters.ForEach(r => r.SetupView(MenuView.Content));

            // These three subscriptions are matched one for one by the unsubscriptions in OnStop.
            _eventAggregator.PlayExtraDishRewardAnimation.Subscribe(OnPlayExtraDishRewardAnimationsAsync);
            _eventAggregator.MenuCharacterShowRequested.Subscribe(OnMenuCharacterShowRequested);
            _eventAggregator.MenuCharacterHideRequested.Subscribe(OnMenuCharacterHideRequested);

            base.OnStart();

            MenuView.InfoClicked += OnDishInfoClicked;
            MenuView.MissingIngredientIndicationShowed += OnMissingIndicationShowed;
            // The reward text depends only on whether the current category's set is completed.
            MenuView.SetRewardText(_chefSession.CurrentCategory.CategorySet.IsCompleted);
        }

        protected override void OnStop()
        {
            _eventAggregator.PlayExtraDishRewardAnimation.Unsubscribe(OnPlayExtraDishRewardAnimationsAsync);
            _eventAggregator.MenuCharacterShowRequested.Unsubscribe(OnMenuCharacterShowRequested);
            _eventAggregator.MenuCharacterHideRequested.Unsubscribe(OnMenuCharacterHideRequested);

            base.OnStop();

            MenuView.InfoClicked -= OnDishInfoClicked;
            MenuView.MissingIngredientIndicationShowed -= OnMissingIndicationShowed;
        }

        protected override void OnDispose()
        {
            _menuViewInformer.Menu = null;
            base.OnDispose();
        }

        protected override void OnKitchenClosing()
        {
            // When the kitchen closes, the category that displays the current dish is reopened
            // without animation. The reward text is then refreshed for the session's current
            // category, and the menu slides back in.
            var category = _chefSession.Restaurant.GetDisplayCategoryForDish(_chefSession.CurrentDish);
            OpenCategoryInternal(category, false);

            MenuView.SetRewardText(_chefSession.CurrentCategory.CategorySet.IsCompleted);
            MenuView.SlideIn();
        }

        /// <summary>
        /// Opening the kitchen, changing dish and clicking the same dish all hide the menu the same
        /// way.
        /// </summary>
        protected override void OnKitchenOpening() => MenuView.Hide(true);

        protected override void OnDishChanged(DishModel dish) => MenuView.Hide(true);

        protected override void OnSameDishClicked(DishModel dish) => MenuView.Hide(true);

        protected override void OnChefDataUpdated(ChefDataUpdatedEventMode mode)
        {
            base.OnChefDataUpdated(mode);
            UpdateMenuView(true, true);
            UpdateIdleAnimationStates();
        }

        protected override void CreateMenuView()
        {
            // The menu view and its three dish view kinds (regular, featured, secret) use paths
            // resolved for this session id. Dynamic effects are activated for the folder that
            // holds the menu view.
            var path = _pathResolver.GetMenuViewPath(_chefSession.Id);
            MenuView = _uiFactory.Create<IChefMainMenuView>(path, true);
            _dynamicEffectsService.ActivateDynamicEffects(MenuView.Content, PathUtils.GetFolderPath(path));
            MenuView.Configure(
                _pathResolver.GetMenuDishViewPath(_chefSession.Id),
                _pathResolver.GetMenuFeaturedDishViewPath(_chefSession.Id),
                _pathResolver.GetMenuSecretDishViewPath(_chefSession.Id));
        }

        protected override async Task RestoreSessionStateAsync()
        {
            // The current category is reopened without animation, and the promo animation flag is
            // cleared so it does not play on restore.
            OpenCategoryInternal(_chefSession.CurrentCategory, false);
            _chefSession.ShouldPlayPromoAnimation = false;
            // With a dish already selected the menu stays hidden. On the first navigation it plays
            // its show animation. Otherwise it appears statically.
            if (_chefSession.CurrentDish != null)
            {
                MenuView.Hide(false);
            }
            else if (_navigationHolder.IsFirstNavigation)
            {
                await MenuView.ShowAsync(true);
                // The controller may have been stopped while the show animation ran; returning
                // here means MainMenuReady is not raised for a dead controller.
                if (IsControllerDead)
                {
                    return;
                }
            }
            else
            {
                MenuView.ShowStatic();
            }

            _eventAggregator.MainMenuReady.Raise();
        }

        protected override AbstractTableModel CreateTableDataModel() => _tableDataModelFactory.Create();

        protected override void OnCategoryChanged(CategoryModel category)
        {
            SendCategoryClicked(category);
            SendCategorySetClicked(category);
            OpenCategoryInternal(category, true);
            MenuView.SetRewardText(category.CategorySet.IsCompleted);
        }

        protected override void UpdateDishes(System.Collections.Generic.IReadOnlyList<DishModel> dishes)
        {
            // ToArray stores a separate array, so later changes to the caller's list do not alter
            // the cache.
            _dishModels = dishes.ToArray();
            base.UpdateDishes(dishes);
            // Progress is cooked dishes over all dishes; for example, 3 of 5 dishes cooked passes
            // (3, 5).
            MenuView.SetCategoryProgress(dishes.Count(d => d.WasCooked), _dishModels.Length);
        }

        protected override async Task OpenCategoryInternalAsync(CategoryModel category, bool animated)
        {
            await base.OpenCategoryInternalAsync(category, animated);

            // While an extra dish reward animation is pending the light swipe is not started here;
            // OnPlayExtraDishRewardAnimationsAsync starts it once that animation finishes.
            if (!_chefSession.ShouldPlayExtraDishRewardAnimation)
            {
                UpdateIdleAnimationStates();
            }
        }

        protected override void OnDishClicked(DishModel dish)
        {
            // Dish clicks are ignored while tutorial steps exist; otherwise a DishClickedEvent
            // tagged with the MainMenu source bubbles up.
            if (!_tutorialStepsHolder.HasSteps)
            {
                DispatchBubblingEvent(new DishClickedEvent(dish, ChefDishOpenSource.MainMenu));
            }
        }
        
        protected override void UpdateHeader(CategoryModel category)
        {
            base.UpdateHeader(category);
            // Each reward presenter receives the category's rewards as a new array.
            _rewardPresenters.ForEach(r => r.SetData(category.Rewards.ToArray()));
        }
        
        private async Task OnPlayExtraDishRewardAnimationsAsync(CancellationToken t)
        {
            await MenuView.AnimateExtraDishRewardsAsync();
            UpdateIdleAnimationStates();
        }

        private void OnDishInfoClicked(int dishId)
        {
            // The dish is looked up in AllDishes by id. Its promo counts as active only if it has
            // one and that promo's end time is later than Time.Now.
            var dish = _chefSession.Restaurant.AllDishes[dishId];
            _chefAnalytics.SendDishInfoClicked(
                _chefSession.Id,
                dishId,
                dish.CookState,
                dish.Promo != null && dish.Promo.EndTime > Time.Now);
        }

        private void OnMissingIndicationShowed(int dishId)
        {
            // ImpressedDishes lives on the session, so the impression is sent at most once per
            // dish for as long as that set keeps the id.
            if (!_chefSession.ImpressedDishes.Contains(dishId))
            {
                _chefAnalytics.SendMissingIngredientIndicationShowedImpression(_chefSession.Id, dishId);
                _chefSession.ImpressedDishes.Add(dishId);
            }
        }
        
        private void UpdateIdleAnimationStates()
        {
            // ChefDisplayHelper picks which cached dishes get the light-swipe highlight, and the
            // view restarts the animation for them.
            var dishModels = ChefDisplayHelper.GetDishesForLightSwipe(_dishModels);
            MenuView.StartLightSwipeAnimation(dishModels);
        }

        private void OnMenuCharacterShowRequested() => MenuView.MenuCharacter.ShowCharacter();
        private void OnMenuCharacterHideRequested() => MenuView.MenuCharacter.HideCharacter();
    }
}
