/*
 * Drives the chef menu's two-level navigation: a row of category set buttons and a row of category
 * buttons, plus a tooltip for locked sets. Initialize builds both components and the tooltip,
 * fills the buttons from the session's restaurant and opens the session's current category; Start
 * and Stop attach and detach the click handlers. A click on a different category, or on a
 * different unlocked set, goes through SetOpenedCategory and then raises CategoryChanged.
 * SetOpenedCategory restyles the previous and new buttons, switches the open set, moves the input
 * block and records the category. The current category and set are the shared state read by every
 * check against an already opened item.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using BB.Assets;
using BB.Controllers;
using BB.Features.Chef.Domain.Models;
using BB.Features.Chef.Domain.Sessions;
using BB.Features.Chef.Infrastructure;
using Core.Utils;
using Monosyne;
using Monosyne.Scene.V3;

namespace BB.Features.Chef.Popup.Common.Menu.Navigation
{
    internal class ChefMenuNavigationPresenter : IChefMenuNavigationPresenter, IDisposable
    {
        #region EVENTS

        /// <summary>
        /// The empty default handler lets OnCategoryChanged invoke it without a null check.
        /// </summary>
        public event Action<CategoryModel> CategoryChanged = _ => { };

        #endregion

        #region FIELDS

        private readonly ChefSession _chefSession;
        private readonly Func<ContainerNode, IChefMenuCategoryNavigationComponent> _categoryNavigationComponentFactory;
        private readonly IUiFactory _uiFactory;
        private readonly IChefResourcesPathResolver _pathResolver;
        private readonly Func<ContainerNode, IChefMenuSetNavigationComponent> _setNavigationComponentFactory;
        /// <summary>
        /// Null until the first SetOpenedCategory, during which time the OrderId properties read as
        /// 0.
        /// </summary>
        private CategoryModel _currentCategory;
        private IChefMenuSetNavigationComponent _setNavigationComponent;
        private IChefMenuCategoryNavigationComponent _categoryNavigationComponent;
        private CategorySetModel _currentCategorySet;
        private IChefMenuSetLockedTooltip _setLockedTooltip;
        private ContainerNode _canvas;
        private ControllerBase _controller;

        #endregion

        #region CTORS

        public ChefMenuNavigationPresenter(
            ChefSession chefSession,
            IUiFactory uiFactory,
            IChefResourcesPathResolver pathResolver,
            Func<ContainerNode, IChefMenuCategoryNavigationComponent> categoryNavigationComponentFactory,
            Func<ContainerNode, IChefMenuSetNavigationComponent> setNavigationComponentFactory)
        {
            _chefSession = chefSession;
            _categoryNavigationComponentFactory = categoryNavigationComponentFactory;
            _uiFactory = uiFactory;
            _pathResolver = pathResolver;
            _setNavigationComponentFactory = setNavigationComponentFactory;
        }

        #endregion

        #region PROPERTIES

        /// <summary>
        /// Reads 0 when no set is opened yet, so any set with a nonzero OrderId compares as
        /// different.
        /// </summary>
        private int OpenedCategorySetOrderId => _currentCategorySet?.OrderId ?? 0;

        private int OpenedCategoryOrderId => _currentCategory?.OrderId ?? 0;

        private bool IsCategoryOpened => _currentCategory != null;

        /// <summary>
        /// True only when a category is open and that category is locked; it decides how the
        /// previous button is restyled.
        /// </summary>
        private bool IsLockedCategoryOpened => IsCategoryOpened && _currentCategory.IsLocked;

        #endregion

        #region METHODS

        /// <summary>
        /// Order matters: both components must exist before ConfigureButtons and SetOpenedCategory
        /// use them. Click handlers are not attached here; Start does that.
        /// </summary>
        public virtual void Initialize(ControllerBase controller, ContainerNode canvas, ContainerNode rootNode)
        {
            _canvas = canvas;
            _controller = controller;
            _setNavigationComponent = _setNavigationComponentFactory(rootNode);
            // The tooltip is created once per presenter from the session's resource path and
            // released in Dispose.
            _setLockedTooltip = _uiFactory.Create<IChefMenuSetLockedTooltip>(_pathResolver.GetMenuCategoryLockedTooltipPath(_chefSession.Id), true);
            _categoryNavigationComponent = _categoryNavigationComponentFactory(rootNode);
            ConfigureButtons(true, true);
            SetOpenedCategory(_chefSession.CurrentCategory);
        }

        public void Start()
        {
            _categoryNavigationComponent.CategoryClicked += OnCategoryClicked;
            _setNavigationComponent.CategorySetClicked += OnCategorySetClicked;
        }

        public void Stop()
        {
            _categoryNavigationComponent.CategoryClicked -= OnCategoryClicked;
            _setNavigationComponent.CategorySetClicked -= OnCategorySetClicked;
        }

        /// <summary>
        /// Only the tooltip is disposed here.
        /// </summary>
        public void Dispose()
        {
            ((IDisposable)_setLockedTooltip).Dispose();
        }

        /// <summary>
        /// Both flags go to both rows; for set buttons, false and true refreshes the completion
        /// marks but leaves the backgrounds as they are.
        /// </summary>
        public void ConfigureButtons(bool withBackgrounds, bool withCompletions)
        {
            _categoryNavigationComponent.ConfigureButtons(_chefSession.Restaurant.Categories, withBackgrounds, withCompletions);
            _setNavigationComponent.ConfigureButtons(_chefSession.Restaurant.CategorySets, withBackgrounds, withCompletions);
        }

        /// <summary>
        /// Only restyles buttons: the previously opened category gets its unlocked look and the new
        /// one gets its opened or locked-opened look. The current category, open set and input
        /// blocks are not changed.
        /// </summary>
        public void SetCategoryOpened(CategoryModel category)
        {
            _categoryNavigationComponent.SetCategoryUnlocked(OpenedCategoryOrderId);

            if (category.IsLocked)
            {
                _categoryNavigationComponent.SetLockedCategoryOpened(category.OrderId);
            }
            else
            {
                _categoryNavigationComponent.SetCategoryOpened(category.OrderId);
            }
        }

        public Task PlayCompleteCategoryAsync(CategoryModel completedCategory, CancellationToken token)
        {
            return _categoryNavigationComponent.PlayCompleteCategoryAsync(completedCategory, token);
        }

        /// <summary>
        /// When the category belongs to a set other than the opened one, only that set's button
        /// animates; for example, with set 2 open, a category from set 3 animates set 3's button.
        /// Otherwise the set is reopened and the category's own button animates with the token.
        /// </summary>
        public Task PlayUnlockCategoryAsync(CategoryModel unlockedCategory, CancellationToken token)
        {
            if (unlockedCategory.CategorySet.OrderId != OpenedCategorySetOrderId)
            {
                return _setNavigationComponent.PlayUnlockSetAnimationAsync(unlockedCategory.CategorySet);
            }

            OpenSet(unlockedCategory.CategorySet);

            return _categoryNavigationComponent.PlayUnlockCategoryAsync(unlockedCategory, token);
        }

        /// <summary>
        /// Every step before the last reads _currentCategory as the previous category, so assigning
        /// it last is what lets the old button be restyled and unblocked.
        /// </summary>
        public void SetOpenedCategory(CategoryModel category)
        {
            UpdateCategoriesStates(category);
            
            OpenSet(category.CategorySet);

            // Skipped on the first open, when there is no previous button to unblock.
            if (IsCategoryOpened)
            {
                _categoryNavigationComponent.SetButtonBlockState(OpenedCategoryOrderId, false);
            }

            // User events on the opened button are blocked, so only the other buttons stay
            // clickable.
            _categoryNavigationComponent.SetButtonBlockState(category.OrderId, true);

            _currentCategory = category;
        }

        /// <summary>
        /// Opens the category first, so listeners are notified only after the presenter has
        /// updated.
        /// </summary>
        private void OnCategoryChanged(CategoryModel category)
        {
            SetOpenedCategory(category);
            CategoryChanged.Invoke(category);
        }

        private void OnCategoryClicked(CategoryModel category)
        {
            // Clicks on the category already open are ignored. Unlocked and locked categories both
            // end in OnCategoryChanged, and a locked one is shown with its locked-opened look.
            if (category.OrderId != OpenedCategoryOrderId)
            {
                if (category.IsUnlocked)
                {
                    OnCategoryChanged(category);
                }
                else
                {
                    OnLockedCategoryClicked(category);
                }
            }
        }

        private void OnLockedCategoryClicked(CategoryModel category)
        {
            OnCategoryChanged(category);
        }

        private void OnCategorySetClicked(CategorySetModel categorySet)
        {
            // A different unlocked set opens its highlighted category; a locked set only shows the
            // tooltip and leaves the current category open.
            if (categorySet.OrderId != OpenedCategorySetOrderId)
            {
                if (categorySet.IsUnlocked)
                {
                    OnCategoryChanged(categorySet.HighlightedCategory);
                }
                else
                {
                    ShowLockedSetTooltip(categorySet);
                }
            }
        }

        private void ShowLockedSetTooltip(CategorySetModel setModel)
        {
            var worldPosition = _setNavigationComponent.GetSetLockedTooltipPosition(setModel);
            _setLockedTooltip.DefineSetModel(setModel);
            // Not awaited here: the task finishes when the tooltip's timer runs out, when it is
            // hidden, or when the controller's stop token is cancelled.
            _setLockedTooltip.ShowAsync(_canvas, worldPosition, _controller.StopToken).AvoidUnobserved();
        }

        /// <summary>
        /// Switches the set row to this set's state and records it as the opened set.
        /// </summary>
        private void OpenSet(CategorySetModel categorySet)
        {
            _setNavigationComponent.OpenSet(categorySet.OrderId);
            _currentCategorySet = categorySet;
        }

        /// <summary>
        /// Treats the still-current category as the previous one: a locked one is closed back to
        /// its locked look, and an unlocked one gets its plain unlocked look. OrderId 0 (nothing
        /// opened) skips that step. Then the next category is shown as opened or locked-opened.
        /// </summary>
        private void UpdateCategoriesStates(CategoryModel nextCategory)
        {
            if (IsLockedCategoryOpened)
            {
                _categoryNavigationComponent.SetLockedCategoryClosed(OpenedCategoryOrderId);
            }
            else if(OpenedCategoryOrderId > 0)
            {
                _categoryNavigationComponent.SetCategoryUnlocked(OpenedCategoryOrderId);
            }

            if (nextCategory.IsUnlocked)
            {
                _categoryNavigationComponent.SetCategoryOpened(nextCategory.OrderId);
            }
            else
            {
                _categoryNavigationComponent.SetLockedCategoryOpened(nextCategory.OrderId);
            }
        }

        #endregion
    }
}
