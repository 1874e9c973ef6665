/*
 * Wraps the external-rewards container node. The constructor looks up a state holder and a reward
 * placeholder by id. Show, Fly and Hide each return an action that switches that holder's state
 * and waits for it. Reward views are added to the placeholder, which scales them and widens the
 * container horizontally to fit.
 */
using BB.Assets;
using BB.Features.Utils;
using BB.MonosyneExt.Utils;
using Monosyne.Actions;
using Monosyne.Content;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;

namespace BB.Bingo.RoomModules.Hammer.MiniGame.Views.HammerLadder
{
    public class HammerExternalRewardsContainerView : UiControl, IHammerExternalRewardsContainerView
    {
        private readonly IControlComponentHolder _stateChangeNode;

        public HammerExternalRewardsContainerView(ContainerNode rootNode, IHierarchicContentManager contentManager)
            : base(rootNode, contentManager)
        {
            _stateChangeNode = _rootNode.FindById<IControlComponentHolder>("external_rewards_container");
            ChestBoxRewardPh = _rootNode.FindById<ContainerNode>("ext_reward_ph");
        }

        public ContainerNode ChestBoxRewardPh { get; }

        public AbstractAction Show() => _stateChangeNode.ChangeStateAndWait("popIn");

        public AbstractAction Fly() => _stateChangeNode.ChangeStateAndWait("fly");

        public AbstractAction Hide() => _stateChangeNode.ChangeStateAndWait("hide");

        /// <summary>
        /// The placeholder grows horizontally with each added view, so adding several widens the
        /// container further.
        /// </summary>
        public void SetRewardView(IContentView view) => ChestBoxRewardPh.AddWithScalingAndExpandContainerHorizontally(view);
    }
}
