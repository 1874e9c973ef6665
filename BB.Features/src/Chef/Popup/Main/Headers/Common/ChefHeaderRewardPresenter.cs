/*
 * Passes one reward array and one container node on to every display reward presenter it was
 * given, calling them in array order, so a header can drive several reward displays through a
 * single presenter.
 */
using BB.Features.Chef.Popup.Common.Presenters;
using BB.Features.Models.Rewards;
using BB.Utils;
using Monosyne.Scene.V3;

namespace BB.Features.Chef.Popup.Main.Headers.Common
{
    internal class ChefHeaderRewardPresenter : IChefHeaderRewardPresenter
    {
        /// <summary>
        /// Stored as passed; the array itself is not copied, so later changes to its elements are
        /// seen here.
        /// </summary>
        private readonly IChefDisplayRewardPresenter[] _rewardPresenters;

        public ChefHeaderRewardPresenter(IChefDisplayRewardPresenter[] rewardPresenters)
        {
            _rewardPresenters = rewardPresenters;
        }

        public void SetData(RewardModel[] model)
        {
            _rewardPresenters.ForEach(r => r.SetData(model));
        }

        public void SetupView(ContainerNode view)
        {
            _rewardPresenters.ForEach(r => r.SetupView(view));
        }
    }
}
