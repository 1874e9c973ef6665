/*
 * Bar of category set buttons: it is configured from a set list, raises CategorySetClicked and
 * opens a set by its int order id.
 */
using BB.Features.Chef.Domain.Models;
using Monosyne;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace BB.Features.Chef.Popup.Common.Menu.Navigation
{
	internal interface IChefMenuSetNavigationComponent
	{
		event Action<CategorySetModel> CategorySetClicked;
		void ConfigureButtons(IReadOnlyList<CategorySetModel> categorySets, bool withBackgrounds = true, bool withCompletions = true);
		void OpenSet(int setOrderId);
		/// <summary>
		/// Gives the world position for a locked set's tooltip.
		/// </summary>
		Vector2D GetSetLockedTooltipPosition(CategorySetModel setModel);
		/// <summary>
		/// Unlike the category unlock animation, this takes no cancellation token.
		/// </summary>
		Task PlayUnlockSetAnimationAsync(CategorySetModel set);
	}
}
