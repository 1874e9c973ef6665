/*
 * Credits reward presenter that combines the display-reward, reward-array data and container-node
 * view presenters, and adds Start and Stop calls.
 */
using BB.Features.Chef.Popup.Common.Presenters;
using BB.Features.Models.Rewards;
using Monosyne.Scene.V3;

namespace BB.Features.Chef.Popup.Common.DisplayReward {
    internal interface IChefEconomyChangeCreditsRewardPresenter 
	    : IChefDisplayRewardPresenter, IChefDataViewPresenter<RewardModel[]>, IChefViewPresenter<ContainerNode> {
        void Start();
        void Stop();
    }
}
