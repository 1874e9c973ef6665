/*
 * Runs the golden pantry variant of the chef menu inside the lazy controller's placeholder. On
 * start it gives reward presenters the menu content, runs the base start, and hooks the expand
 * button and pantry pass checkout. It then bubbles ChefGoldenPantryMenuReadyEvent so the parent
 * finishes its wait. Expanding raises MenuExpanded and shows a snapshot of the content over
 * Canvas; collapsing raises MenuCollapsed and hides it. The parent's expand request, the view's
 * toggle button and checkout start all drive these same two paths.
 */
using BB.Assets;
using BB.Assets.Components;
using BB.Commands;
using BB.Controllers;
using BB.Features.Chef.Domain.Sessions;
using BB.Features.Chef.Infrastructure;
using BB.Features.Chef.Popup.Common;
using BB.Features.Chef.Popup.Common.Events;
using BB.Features.Chef.Popup.Common.Menu;
using BB.Features.Chef.Popup.Common.Menu.Navigation;
using BB.Features.Chef.Popup.Common.Presenters;
using BB.Features.Chef.Popup.Main.Menu.Main;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using BB.UI.ShowingBehavior;
using BB.UI.Snapshots;
using Core.Utils;
using Monosyne.Components;
using Monosyne.MVC;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;
using System;
using System.Linq;
using System.Threading.Tasks;
using BB.Features.Chef.Popup.Main.Common;
using BB.Features.Models.Rewards;
using BB.Utils;

namespace BB.Features.Chef.Popup.GoldenPantry.Menu
{
    internal class ChefGoldenPantryMenuController : ChefMenuControllerBase<IChefGoldenPantryMenuView>
    {
        private readonly ChefSession _chefSession;
        private readonly IUiFactory _uiFactory;
        private readonly IChefResourcesPathResolver _pathResolver;
        private readonly ChefEventAggregator _chefEventAggregator;

        private readonly IChefMainMenuTableDataModelFactory _tableDataModelFactory;
        private readonly IChefDisplayRewardPresenter[] _rewardPresenters;
        private readonly ISnapshotManager _snapshotManager;
        /// <summary>
        /// Undoes the snapshot shown on expand. ExpandMenuAsync sets it, collapse disposes it, and
        /// OnDispose disposes it again if needed.
        /// </summary>
        private IDisposable _snapshotDisposable;

        public ChefGoldenPantryMenuController(IUiFactory uiFactory, IChefResourcesPathResolver pathResolver,
            ChefEventAggregator chefEventAggregator, ChefSession chefSession,
            IChefMainMenuTableDataModelFactory tableDataModelFactory, 
            IChefDisplayRewardPresenter[] rewardPresenters,
            ISnapshotManager snapshotManager,
            IChefMenuNavigationPresenter navigationPresenter, IChefMenuPromoPresenter promoPresenter, 
            ICreateControllerCommand createControllerCommand) : base(chefEventAggregator, chefSession, navigationPresenter, promoPresenter, createControllerCommand)
        {
            _uiFactory = uiFactory;
            _pathResolver = pathResolver;
            _chefEventAggregator = chefEventAggregator;
            _chefSession = chefSession;
            _tableDataModelFactory = tableDataModelFactory;
            _rewardPresenters = rewardPresenters;
            _snapshotManager = snapshotManager;
        }

        protected override void OnStart()
        {
            // Presenters receive the content node before base.OnStart, so they already have their
            // view when UpdateHeader pushes rewards to them.
            _rewardPresenters.ForEach(r => r.SetupView(MenuView.Content));
            
            base.OnStart();

            MenuView.ExpandButtonClicked += OnExpandClicked;
            
            _chefEventAggregator.PantryPassCheckoutStarted.Subscribe(OnPantryPassCheckoutStarted);
            
            // Sent last, after all subscriptions are in place, so the parent's menu task completes
            // only once this menu reacts to clicks and checkout.
            DispatchBubblingEvent(ChefGoldenPantryMenuReadyEvent.Default);
        }

        protected override void OnStop()
        {
            MenuView.ExpandButtonClicked -= OnExpandClicked;
            
            _chefEventAggregator.PantryPassCheckoutStarted.Unsubscribe(OnPantryPassCheckoutStarted);

            base.OnStop();
        }

        protected override void OnDispose()
        {
            // Null-conditional because the menu may never have been expanded.
            _snapshotDisposable?.Dispose();
            base.OnDispose();
        }

        /// <summary>
        /// The view is created from the session's menu path and configured with three dish view
        /// paths: regular, featured and secret.
        /// </summary>
        protected override void CreateMenuView()
        {
            MenuView = _uiFactory.Create<IChefGoldenPantryMenuView>(_pathResolver.GetMenuViewPath(_chefSession.Id));
            MenuView.Configure(_pathResolver.GetMenuDishViewPath(_chefSession.Id),
                _pathResolver.GetMenuFeaturedDishViewPath(_chefSession.Id),
                _pathResolver.GetMenuSecretDishViewPath(_chefSession.Id));
        }

        /// <summary>
        /// Restores the stored category without dish animation and shows the collapsed label state,
        /// so the menu always starts collapsed.
        /// </summary>
        protected override Task RestoreSessionStateAsync()
        {
            OpenCategoryInternal(_chefSession.CurrentCategory, animateDishes: false);
            return MenuView.ShowCollapsedAsync(StopToken);
        }

        protected override AbstractTableModel CreateTableDataModel() => _tableDataModelFactory.Create();

        /// <summary>
        /// Category changes after restore animate the dishes, unlike the restore itself.
        /// </summary>
        protected override void OnCategoryChanged(Domain.Models.CategoryModel category) => OpenCategoryInternal(category, true);

        protected override void OnChefDataUpdated(ChefDataUpdatedEventMode mode)
        {
            base.OnChefDataUpdated(mode);
            UpdateMenuView(withBackground: true, withCompletions: true);
            UpdateIdleAnimationStates();
        }

        private void UpdateIdleAnimationStates()
        {
            // After every data update, restarts the light swipe on the dishes that
            // ChefDisplayHelper selects from the current category.
            var dishesInCategory = ChefDisplayHelper.GetDishesForLightSwipe(_chefSession.CurrentCategory.Dishes);
            MenuView.StartLightSwipeAnimation(dishesInCategory);
        }

        protected override void UpdateDishes(System.Collections.Generic.IReadOnlyList<Domain.Models.DishModel> dishes)
        {
            base.UpdateDishes(dishes);
            
            // Progress is cooked dishes over all dishes. For example, 3 cooked out of 8 gives
            // SetCategoryProgress(3, 8).
            MenuView.SetCategoryProgress(dishes.Count(d => d.WasCooked), dishes.Count);
        }
        
        protected override void UpdateHeader(Domain.Models.CategoryModel category)
        {
            base.UpdateHeader(category);
            
            // ToArray runs inside the lambda, so each presenter gets its own array of the category
            // rewards.
            _rewardPresenters.ForEach(r=>r.SetData(category.Rewards.ToArray()));
        }

        protected override bool HandleEvent(IEvent e)
        {
            if (e is ChefGoldenPantryRequestExpandMenuEvent)
            {
                // The expand is not awaited, so the event is marked handled at once while the
                // animation runs.
                ExpandMenuAsync();
                return true;
            }
            
            return base.HandleEvent(e);
        }

        /// <summary>
        /// The expander and collapse buttons raise the same event, so this toggles based on the
        /// view's current IsExpanded.
        /// </summary>
        private async void OnExpandClicked()
        {
            if (MenuView.IsExpanded)
            {
                await CollapseMenuAsync();
            }
            else
            {
                await ExpandMenuAsync();
            }
        }

        private async Task CollapseMenuAsync()
        {
            // Both this check and the one in ExpandMenuAsync make repeated calls no-ops, so each
            // snapshot is shown and disposed once per expand–collapse cycle.
            if (MenuView.IsExpanded)
            {
                _chefEventAggregator.MenuCollapsed.Raise();
                
                _snapshotDisposable.Dispose();

                await MenuView.CollapseAsync(StopToken);
            }
        }

        private async Task ExpandMenuAsync()
        {
            if (!MenuView.IsExpanded)
            {
                _chefEventAggregator.MenuExpanded.Raise();
                
                // The snapshot is shown before the expand animation. The view sets IsExpanded as
                // soon as ExpandAsync begins.
                _snapshotDisposable = ShowSnapshot();

                await MenuView.ExpandAsync(StopToken);
            }
        }

        /// <summary>
        /// Shows a snapshot of the menu content on Canvas and returns a disposable that hides the
        /// same Canvas and content pair.
        /// </summary>
        private IDisposable ShowSnapshot()
        {
            _snapshotManager.Show(Canvas, MenuView.Content, ShowingBehaviorHelper.DefaultSnapshotSettings);
            return new Disposable(() => _snapshotManager.Hide(Canvas, MenuView.Content));
        }

        /// <summary>
        /// Collapses the menu when a pantry pass checkout starts; this does nothing if the menu is
        /// already collapsed.
        /// </summary>
        private async void OnPantryPassCheckoutStarted()
        {
            await CollapseMenuAsync();
        }
    }
}
