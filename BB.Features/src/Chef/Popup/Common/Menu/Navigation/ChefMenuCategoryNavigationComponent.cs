/*
 * Wraps the buttons found under a root node with the prefix "btn_" into category button components
 * ordered by their index, and re-raises each button's click as a single CategoryClicked event
 * carrying the clicked category. ConfigureButtons pairs categories with buttons by position. The
 * other methods each find one button by the category's OrderId or Id and pass it a visual state
 * change, an animation or a tooltip position request. These lookups match against the category
 * each button currently holds.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using BB.Features.Chef.Domain.Models;
using BB.UI.ModelView;
using BB.Utils;
using Monosyne;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;

namespace BB.Features.Chef.Popup.Common.Menu.Navigation
{
    /// <summary>
    /// Распадается на CategoryButtonComponents  
    /// </summary>
    internal class ChefMenuCategoryNavigationComponent : IChefMenuCategoryNavigationComponent
    {
        #region EVENTS

        /// <summary>
        /// Starts with an empty handler so Invoke can be called without a null check, even when
        /// nobody has subscribed.
        /// </summary>
        public event Action<CategoryModel> CategoryClicked = _ => { };

        #endregion

        #region CTORS

        public ChefMenuCategoryNavigationComponent(ContainerNode rootNode)
        {
            // FindIndexed yields pairs whose Key is used as the button index; sorting by it makes
            // list position follow that index, which ConfigureButtons relies on to give the i-th
            // category to the i-th button.
            CategoryButtonComponents = rootNode
                .FindIndexed<AbstractButtonNode>("btn_")
                .Select(b => new ChefMenuCategoryButtonComponent(b.Value, b.Key))
                .OrderBy(b => b.ButtonIndex)
                .ToList();

            // Every button's click is forwarded through this component, so subscribers need one
            // handler for all category buttons.
            CategoryButtonComponents
                .ForEach(b => b.Clicked += category => CategoryClicked.Invoke(category));
        }

        #endregion

        #region PROPERTIES

        public IReadOnlyList<ChefMenuCategoryButtonComponent> CategoryButtonComponents
        {
            get;
        }

        #endregion

        public void ConfigureButtons(
            IReadOnlyList<CategoryModel> categories,
            bool withBackgrounds = true,
            bool withCompletions = true)
        {
            // Only as many pairs as both lists allow are updated: with 5 categories and 4 buttons,
            // the fifth category is ignored; with 3 categories, the fourth button keeps whatever
            // it showed before.
            var indexFiller = Math.Min(categories.Count, CategoryButtonComponents.Count);

            for (var i = 0; i < indexFiller; i++)
            {
                CategoryButtonComponents[i].Update(categories[i], withBackgrounds, withCompletions);
            }
        }

        /// <summary>
        /// Matches by OrderId, and First throws InvalidOperationException when no button holds a
        /// category with that OrderId; the same holds for the state setters below.
        /// </summary>
        public void SetButtonBlockState(int categoryOrderId, bool locked)
        {
            CategoryButtonComponents
                .First(b => b.CategoryModel.OrderId == categoryOrderId)
                .BlockUserEvents(locked);
        }

        public void SetCategoryOpened(int categoryOrderId)
        {
            CategoryButtonComponents
                .First(c => c.CategoryModel.OrderId == categoryOrderId)
                .SetOpened();
        }

        public void SetCategoryUnlocked(int categoryOrderId)
        {
            CategoryButtonComponents
                .First(c => c.CategoryModel.OrderId == categoryOrderId)
                .SetUnlocked();
        }

        public void SetLockedCategoryClosed(int categoryOrderId)
        {
            CategoryButtonComponents
                .First(c => c.CategoryModel.OrderId == categoryOrderId)
                .SetLocked();
        }

        public void SetLockedCategoryOpened(int categoryOrderId)
        {
            CategoryButtonComponents
                .First(c => c.CategoryModel.OrderId == categoryOrderId)
                .SetLockedOpen();
        }

        /// <summary>
        /// Animations and the tooltip position match by category Id rather than OrderId; First
        /// throws when no button holds that category.
        /// </summary>
        public Task PlayCompleteCategoryAsync(CategoryModel completedCategory, CancellationToken token)
        {
            return CategoryButtonComponents
                .First(b => b.CategoryModel.Id == completedCategory.Id)
                .PlayCompletedAnimationAsync(token);
        }

        public Task PlayUnlockCategoryAsync(CategoryModel unlockedCategory, CancellationToken token)
        {
            return CategoryButtonComponents
                .First(b => b.CategoryModel.Id == unlockedCategory.Id)
                .PlayUnlockAnimationAsync(token);
        }

        public Vector2D GetCategoryLockedTooltipPosition(CategoryModel categoryModel)
        {
            return CategoryButtonComponents
                .First(b => b.CategoryModel.Id == categoryModel.Id)
                .TooltipPosition;
        }
    }
}
