/*
 * Scrollable dish item view that raises DishClicked with its dish model.
 */
using System;
using System.Threading.Tasks;
using BB.Assets;
using BB.Features.Chef.Domain.Models;
using ContentSystem.Scenes;
using Monosyne.MVC;

namespace BB.Features.Chef.Popup.Common.Menu.Item
{
	internal interface IChefMenuDishViewBase : IContentView, IDisposableOwner, IScrollItem
	{
		event Action<DishModel> DishClicked;
		/// <summary>
		/// Shows the item asynchronously, given its int index.
		/// </summary>
		Task ShowAsync(int index);
	}
}
