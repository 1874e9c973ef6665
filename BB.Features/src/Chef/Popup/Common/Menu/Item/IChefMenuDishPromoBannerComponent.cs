/*
 * Updates a dish's promo banner from its DishModel and is disposable.
 */
using System;
using BB.Features.Chef.Domain.Models;

namespace BB.Features.Chef.Popup.Common.Menu.Item
{
	internal interface IChefMenuDishPromoBannerComponent : IDisposable
	{
		void UpdatePromo(DishModel dish);
	}
}
