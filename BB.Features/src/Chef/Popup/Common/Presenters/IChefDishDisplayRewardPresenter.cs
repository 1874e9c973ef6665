using BB.Features.Models.Rewards;

namespace BB.Features.Chef.Popup.Common.Presenters
{
	/// <summary>
	/// A reward presenter that dish views (menu items, dish description) show a dish's rewards with.
	/// </summary>
	internal interface IChefDishDisplayRewardPresenter : IChefDataViewPresenter<RewardModel[]>
	{
	}
}
