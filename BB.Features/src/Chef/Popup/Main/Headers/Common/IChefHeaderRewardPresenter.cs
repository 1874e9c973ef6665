using BB.Features.Chef.Popup.Common.Presenters;
using BB.Features.Models.Rewards;

namespace BB.Features.Chef.Popup.Main.Headers.Common
{
    /// <summary>
    /// Shows a header's rewards through all of the header's display reward presenters.
    /// </summary>
    internal interface IChefHeaderRewardPresenter : IChefDataViewPresenter<RewardModel[]>
    {
    }
}
