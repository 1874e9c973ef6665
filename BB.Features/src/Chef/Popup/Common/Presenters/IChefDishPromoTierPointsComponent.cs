/*
 * Shows a dish's tier points promo amount or hides it.
 */
#nullable enable

namespace BB.Features.Chef.Popup.Common.Presenters
{
	internal interface IChefDishPromoTierPointsComponent
	{
		void ShowPromo(long tierPointsAmount);
		void HidePromo();
	}
}
