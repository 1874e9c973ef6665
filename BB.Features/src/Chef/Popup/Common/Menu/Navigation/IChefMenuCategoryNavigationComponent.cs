/*
 * Category button bar of the chef menu: it is configured from a category list, raises
 * CategoryClicked and exposes its button components.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using BB.Features.Chef.Domain.Models;
using Monosyne;

namespace BB.Features.Chef.Popup.Common.Menu.Navigation
{
	internal interface IChefMenuCategoryNavigationComponent
	{
		event Action<CategoryModel> CategoryClicked;
		IReadOnlyList<ChefMenuCategoryButtonComponent> CategoryButtonComponents { get; }
		/// <summary>
		/// Backgrounds and completions are on unless the caller passes false.
		/// </summary>
		void ConfigureButtons(IReadOnlyList<CategoryModel> categories, bool withBackgrounds = true, bool withCompletions = true);
		/// <summary>
		/// The button state setters address a category by its int order id, not by model.
		/// </summary>
		void SetButtonBlockState(int categoryOrderId, bool locked);
		void SetCategoryOpened(int categoryOrderId);
		void SetCategoryUnlocked(int categoryOrderId);
		void SetLockedCategoryOpened(int categoryOrderId);
		void SetLockedCategoryClosed(int categoryOrderId);
		/// <summary>
		/// The completion and unlock animations take the category model and a cancellation token.
		/// </summary>
		Task PlayCompleteCategoryAsync(CategoryModel completedCategory, System.Threading.CancellationToken token);
		Task PlayUnlockCategoryAsync(CategoryModel unlockedCategory, System.Threading.CancellationToken token);
		/// <summary>
		/// Gives the point at which to show a locked category's tooltip.
		/// </summary>
		Vector2D GetCategoryLockedTooltipPosition(CategoryModel category);
	}
}
