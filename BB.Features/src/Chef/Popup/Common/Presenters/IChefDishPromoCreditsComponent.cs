/*
 * Shows a dish's credits promo amount or hides it.
 */
namespace BB.Features.Chef.Popup.Common.Presenters
{
	internal interface IChefDishPromoCreditsComponent
	{
		void ShowPromo(long rewardAmount);
		void HidePromo();
	}
}
