/*
 * Animates a menu category closing toward another one and a category opening.
 */
using System.Threading.Tasks;
using BB.Features.Chef.Domain.Models;

namespace BB.Features.Chef.Popup.Common.Menu.Navigation
{
	internal interface IChefMenuCategoryComponent
	{
		Task PlayCloseCategoryAsync(CategoryModel oldCategory, CategoryModel newCategory);
		Task PlayOpenCategoryAsync(CategoryModel category);
	}
}
