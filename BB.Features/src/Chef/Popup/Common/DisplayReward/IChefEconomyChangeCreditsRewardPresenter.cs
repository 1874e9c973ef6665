/*
 * Marker interface that adds no members to the display reward presenter.
 */
using BB.Features.Chef.Popup.Common.Presenters;

namespace BB.Features.Chef.Popup.Common.DisplayReward
{
    internal interface IChefEconomyChangeCreditsRewardPresenter : IChefDisplayRewardPresenter
    {
        
    }
}
