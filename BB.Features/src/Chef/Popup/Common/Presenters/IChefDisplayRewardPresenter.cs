using BB.Features.Models.Rewards;

namespace BB.Features.Chef.Popup.Common.Presenters
{
	/// <summary>
	/// Shows one kind of reward out of a reward list on the node it is set up on.
	/// </summary>
	internal interface IChefDisplayRewardPresenter : IChefDataViewPresenter<RewardModel[]>
	{
	}
}
