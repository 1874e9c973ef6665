using BB.Features.Chef.Domain.Models;

namespace BB.Features.Chef.Popup.Common.Presenters
{
	/// <summary>
	/// Shows a dish promo's original reward of one kind; a null promo shows none.
	/// </summary>
	internal interface IChefDishPromoRewardPresenter : IChefDataViewPresenter<DishPromoModel>
	{
	}
}
