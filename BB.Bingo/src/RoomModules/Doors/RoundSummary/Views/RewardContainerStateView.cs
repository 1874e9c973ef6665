/*
 * Holds the reward container shown in the Doors win summary. It puts a given reward view into its
 * reward_ph node and plays the show state of the external_rewards_container node.
 */
using System.Threading.Tasks;
using BB.Assets;
using BB.MonosyneExt.Utils;
using Monosyne.Content;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;

namespace BB.Bingo.RoomModules.Doors.RoundSummary.Views
{
    public class RewardContainerStateView : UiControl, IRewardContainerStateView
    {
        private readonly IControlComponentHolder _chestStates;
        public RewardContainerStateView(ContainerNode rootNode, IHierarchicContentManager contentManager) : base(rootNode, contentManager)
        {
            _chestStates = _rootNode.FindById<IControlComponentHolder>("external_rewards_container");
        }

        public Task ShowRewardContainerAsync()
        {
            return _chestStates.ToStateAsync("show");
        }

        public void SetRewardContainerView(IContentView view)
        {
            // A new child is added on every call.
            _rootNode.FindById<ContainerNode>("reward_ph").AddChild(view);
        }
    }
}
