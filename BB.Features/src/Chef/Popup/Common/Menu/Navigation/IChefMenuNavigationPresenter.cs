/*
 * Presenter over the menu's category navigation. It is set up with a controller, a canvas and a
 * root node, has Start and Stop, raises CategoryChanged with the new category model and is
 * disposable.
 */
using System;
using System.Threading.Tasks;
using BB.Controllers;
using BB.Features.Chef.Domain.Models;
using Monosyne.Scene.V3;

namespace BB.Features.Chef.Popup.Common.Menu.Navigation
{
	internal interface IChefMenuNavigationPresenter : IDisposable
	{
		event Action<CategoryModel> CategoryChanged;
		void Initialize(ControllerBase controller, ContainerNode canvas, ContainerNode rootNode);
		void Start();
		void Stop();
		/// <summary>
		/// Unlike the navigation component's ConfigureButtons, these flags have no defaults and no
		/// categories are passed.
		/// </summary>
		void ConfigureButtons(bool withBackgrounds, bool withCompletions);
		void SetCategoryOpened(CategoryModel category);
		/// <summary>
		/// The completion and unlock animations take a model and a cancellation token, as on the
		/// navigation component.
		/// </summary>
		Task PlayCompleteCategoryAsync(CategoryModel completedCategory, System.Threading.CancellationToken token);
		Task PlayUnlockCategoryAsync(CategoryModel unlockedCategory, System.Threading.CancellationToken token);
		void SetOpenedCategory(CategoryModel category);
	}
}
