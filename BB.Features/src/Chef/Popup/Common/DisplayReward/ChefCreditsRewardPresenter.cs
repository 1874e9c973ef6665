/*
 * Displays the credits reward from a reward list in a component built lazily from the view node.
 * SetupView must be called first, otherwise SetData throws.
 */
using System;
using System.Linq;
using BB.Features.Chef.Popup.Common.Presenters;
using BB.Features.Models.Rewards;
using Monosyne.Scene.V3;

namespace BB.Features.Chef.Popup.Common.DisplayReward
{
    internal class ChefCreditsRewardPresenter : IChefDisplayRewardPresenter, IChefDishDisplayRewardPresenter
    {
        private readonly Func<ContainerNode, IChefCreditsComponent> _componentFunc;

        private IChefCreditsComponent _component;

        public ChefCreditsRewardPresenter(Func<ContainerNode, IChefCreditsComponent> componentFunc)
        {
            _componentFunc = componentFunc;
        }

        public void SetupView(ContainerNode node) => _component = _componentFunc(node);

        public void SetData(RewardModel[] rewards)
        {
            // The component exists only after SetupView, so this check enforces the call order.
            if (_component == null)
                throw new InvalidOperationException("SetupView was never called.");

            // Only the first credits reward is shown, and any others are ignored. With no credits
            // reward the component is left unchanged.
            var reward = rewards.FirstOrDefault(r => r.Type == RewardType.Credits);
            if (reward != null)
                _component.SetReward(reward.Amount);
        }
    }
}
