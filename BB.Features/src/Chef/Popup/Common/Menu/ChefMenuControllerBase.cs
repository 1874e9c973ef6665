/*
 * Drives a chef menu popup through its controller lifecycle. On initialize, a subclass builds the
 * view, and then the navigation presenter, the promo presenter and a
 * ChefMenuVideoButtonsController child are attached to the view's content. On start, it subscribes
 * to category changes and chef data updates, adds the view to the canvas and lets the subclass
 * restore session state; stop undoes each of these. Opening a category awaits the view's open
 * animation, then records the category, rebuilds the dish table and header, and writes the
 * category into the shared ChefSession, where other controllers read it.
 */
using System;
using System.Threading.Tasks;
using BB.Assets;
using BB.Commands;
using BB.Controllers;
using BB.Features.Chef.Domain.Models;
using BB.Features.Chef.Domain.Sessions;
using BB.Features.Chef.Popup.Common.Menu.Navigation;
using BB.Features.Chef.Popup.Main.Menu.Main;
using Monosyne.MVC;

namespace BB.Features.Chef.Popup.Common.Menu
{
    /// <summary>
    /// Base implementation of the main chef controller.
    /// </summary>
    /// <typeparam name="TMenuView">A representation of the chef menu view.</typeparam>
    abstract class ChefMenuControllerBase<TMenuView> : ControllerBase
        where TMenuView : IChefMenuView
    {
        protected readonly IChefMenuNavigationPresenter NavigationPresenter;
        
        readonly IChefMenuPromoPresenter _promoPresenter;

        readonly ChefSession _chefSession;
        readonly ChefEventAggregator _chefEventAggregator;
        readonly ICreateControllerCommand _createControllerCommand;

        /// <summary>
        /// Replaced by a fresh model from CreateTableDataModel each time a page is updated.
        /// </summary>
        protected AbstractTableModel DishesTableModel;
        protected TMenuView MenuView;

        protected CategoryModel CurrentCategory { get; private set; }

        protected ChefMenuControllerBase(
            ChefEventAggregator chefEventAggregator,
            ChefSession chefSession,
            IChefMenuNavigationPresenter navigationPresenter,
            IChefMenuPromoPresenter promoPresenter,
            ICreateControllerCommand createControllerCommand)
        {
            _chefEventAggregator = chefEventAggregator;
            _chefSession = chefSession;
            NavigationPresenter = navigationPresenter;
            _promoPresenter = promoPresenter;
            _createControllerCommand = createControllerCommand;
        }

        protected bool IsCategoryOpened => CurrentCategory != null;
        /// <summary>
        /// Yields 0 while no category is open.
        /// </summary>
        protected int OpenedCategoryOrderId => CurrentCategory?.OrderId ?? 0;

        protected override void OnInitialize()
        {
            // The subclass must assign MenuView here, because the presenters and the child
            // controller below are given MenuView.Content.
            CreateMenuView();
            NavigationPresenter.Initialize(this, Canvas, MenuView.Content);
            
            _promoPresenter.Initialize(MenuView.Content);

            _createControllerCommand.CreateAndAddController<ChefMenuVideoButtonsController>(this, 
                canvas: MenuView.Content);
        }

        protected abstract void CreateMenuView();

        /// <summary>
        /// Being async void, this returns to the caller at the first await, so
        /// RestoreSessionStateAsync may still be running after start has returned.
        /// </summary>
        protected override async void OnStart()
        {
            NavigationPresenter.CategoryChanged += OnCategoryChanged;
            NavigationPresenter.Start();

            _chefEventAggregator.ChefDataUpdated.Subscribe(OnChefDataUpdated);

            Canvas.AddChild(MenuView);

            await RestoreSessionStateAsync();
        }

        protected override void OnStop()
        {
            NavigationPresenter.CategoryChanged -= OnCategoryChanged; 
            NavigationPresenter.Stop();

            _chefEventAggregator.ChefDataUpdated.Unsubscribe(OnChefDataUpdated);

            Canvas.RemoveChild(MenuView);
        }

        protected override void OnDispose()
        {
            _promoPresenter.Dispose();
            NavigationPresenter.Dispose();
            MenuView.Dispose();
        }

        protected abstract Task RestoreSessionStateAsync();

        protected abstract AbstractTableModel CreateTableDataModel();

        /// <summary>
        /// Fire-and-forget wrapper for callers that cannot await; the caller does not observe when
        /// the open finishes.
        /// </summary>
        protected async void OpenCategoryInternal(CategoryModel category, bool animateDishes)
        {
            await OpenCategoryInternalAsync(category, animateDishes);
        }

        protected virtual async Task OpenCategoryInternalAsync(CategoryModel category, bool animateDishes)
        {
            await MenuView.PlayOpenCategoryAsync(category, animateDishes);
            // CurrentCategory changes only after the animation finishes, so during it
            // IsCategoryOpened and OpenedCategoryOrderId still describe the previous category.
            CurrentCategory = category;
            UpdatePageData(category);
        }

        protected abstract void OnCategoryChanged(CategoryModel category);

        protected virtual void OnChefDataUpdated(ChefDataUpdatedEventMode eventMode)
        {
            // Looks the category up again by Id, so CurrentCategory refers to the restaurant's
            // refreshed model rather than a stale instance; eventMode is not used here.
            if(IsCategoryOpened)
                CurrentCategory = _chefSession.Restaurant.AllCategories[CurrentCategory.Id];
        }

        /// <summary>
        /// Applies the flags to the navigation buttons, then rebuilds the open category's page and
        /// marks its button opened; with no category open, only the buttons are configured.
        /// </summary>
        protected void UpdateMenuView(bool withBackground, bool withCompletions)
        {
            NavigationPresenter.ConfigureButtons(withBackground, withCompletions);

            if (IsCategoryOpened)
            {
                UpdatePageData(CurrentCategory);
                NavigationPresenter.SetCategoryOpened(CurrentCategory);
            }
        }

        private void UpdatePageData(CategoryModel category)
        {
            // ChefMenuVideoButtonsController reads this session value when its button is clicked.
            _chefSession.CurrentCategory = category;

            var dishes = category.Dishes;

            UpdateDishes(dishes);
            UpdateHeader(category);
        }

        /// <summary>
        /// The base ignores the dishes argument and rebinds the view to a new model from
        /// CreateTableDataModel.
        /// </summary>
        protected virtual void UpdateDishes(System.Collections.Generic.IReadOnlyList<DishModel> dishes)
        {
            DishesTableModel = CreateTableDataModel();
            MenuView.SetDataModel(DishesTableModel);
        }

        protected virtual void UpdateHeader(CategoryModel category)
        {
            MenuView.SetHeaderText(category.Name);
            _promoPresenter.UpdatePromotions();
        }
    }
}
