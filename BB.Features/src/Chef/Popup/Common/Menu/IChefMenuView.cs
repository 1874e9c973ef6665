/*
 * Common menu view that lists dishes from an AbstractTableModel and raises DishClicked with the
 * clicked dish model. It can block user events and be shown or hidden.
 */
using System;
using System.Threading.Tasks;
using BB.Assets;
using BB.Features.Chef.Domain.Models;
using ContentSystem.Scenes;
using Monosyne.MVC;

namespace BB.Features.Chef.Popup.Common.Menu
{
	internal interface IChefMenuView : IContentView, IDisposableOwner
	{
		event Action<DishModel> DishClicked;
		void SetDataModel(AbstractTableModel dataModel);
		void BlockUserEvents(bool locked);
		/// <summary>
		/// Switching categories is split into a close call, which gets both the old and the new
		/// category, and an open call.
		/// </summary>
		Task PlayCloseCategoryAsync(CategoryModel oldCategory, CategoryModel newCategory);
		/// <summary>
		/// animateDishes chooses whether the dishes animate as well as the category.
		/// </summary>
		Task PlayOpenCategoryAsync(CategoryModel category, bool animateDishes);
		void Hide(bool animated = true);
		Task ShowAsync(bool forceAnimation = false);
		void SetHeaderText(string text);
	}
}
