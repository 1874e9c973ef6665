/*
 * Sums the tier-points rewards in a list and shows the total, or hides the reward when there are
 * none. SetupView must run before SetData.
 */
using System;
using System.Linq;
using BB.Features.Chef.Popup.Common.Presenters;
using BB.Features.Models.Rewards;
using Monosyne.Scene.V3;

namespace BB.Features.Chef.Popup.Common.DisplayReward
{
    internal class ChefTierPointsRewardPresenter : IChefDisplayRewardPresenter
    {
        private readonly Func<ContainerNode, IChefTierPointsComponent> _componentFunc;

        private IChefTierPointsComponent _component;

        public ChefTierPointsRewardPresenter(Func<ContainerNode, IChefTierPointsComponent> componentFunc)
        {
            _componentFunc = componentFunc;
        }

        public void SetupView(ContainerNode node) => _component = _componentFunc(node);

        public void SetData(RewardModel[] rewards)
        {
            // This check enforces the call order, because the component is created only in
            // SetupView.
            if (_component == null)
                throw new InvalidOperationException("SetupView was never called.");

            // All tier-points rewards are summed. For example, 150 and 50 give ShowReward(200),
            // and no such rewards lead to HideReward.
            var listOfTierPoints = rewards.Where(r => r.Type == RewardType.ChefTierPoints).ToList();
            if (listOfTierPoints.Any())
            {
                var totalSum = listOfTierPoints.Sum(r => r.Amount);
                _component.ShowReward(totalSum);
            }
            else
            {
                _component.HideReward();
            }
        }
    }
}
