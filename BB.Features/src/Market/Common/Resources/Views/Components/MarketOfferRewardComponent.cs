/*
 * One reward entry of the offers dropdown. It wraps the control node with id offer_{id} and a
 * rewards component built on rewards_cont under the same root. Show and Hide switch the node's
 * states, and IsVisible reads its Visible flag, which the dropdown counts.
 */
using BB.Features.Views.Components;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using Monosyne.Scene.V3;

namespace BB.Features.Market.Common.Resources.Views.Components
{
    internal class MarketOfferRewardComponent : IMarketOfferRewardComponent
    {
        private readonly ControlNode _offerStates;

        public MarketOfferRewardComponent(int id, AbstractNode rootNode)
        {
            _offerStates = rootNode.FindByIdAndVerify<ControlNode>($"offer_{id}");
            Id = id;
            Rewards = new RewardsComponent(rootNode.FindByIdAndVerify<AbstractNode>("rewards_cont"));
        }

        public int Id { get; }
        public bool IsVisible => _offerStates.Visible;
        public IRewardsComponent Rewards { get; }

        public void Show()
        {
            _offerStates.ToState("show");
        }

        public void Hide()
        {
            _offerStates.ToState("hide");
        }
    }
}
