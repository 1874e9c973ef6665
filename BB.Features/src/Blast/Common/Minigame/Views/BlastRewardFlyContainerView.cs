/*
 * Wraps a node that carries a reward while it flies. The constructor finds a state holder and a
 * placeholder by id, SetRewardView puts a given view under that placeholder, and FlyAsync plays
 * the fly state and returns its task.
 */
using BB.Assets;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using Monosyne;
using Monosyne.Actions;
using Monosyne.Content;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;
using System.Threading.Tasks;

namespace BB.Features.Blast.Common.Minigame.Views
{
    internal class BlastRewardFlyContainerView : UiControl, IBlastRewardFlyContainerView
    {
        private readonly IControlComponentHolder _flyStates;
        private readonly ContainerNode _rewardPlaceholder;

        public BlastRewardFlyContainerView(ContainerNode rootNode, IHierarchicContentManager contentManager) : base(rootNode, contentManager)
        {
            _flyStates = rootNode.FindByIdAndVerify<IControlComponentHolder>("fly_item");
            _rewardPlaceholder = rootNode.FindByIdAndVerify<ContainerNode>("reward_ph");
        }

        public void SetRewardView(IContentView rewardView)
        {
            _rewardPlaceholder.AddChild(rewardView);
        }

        public Task FlyAsync()
        {
            // The cast makes the null second argument pick the string overload of ToStateAsync.
            return _flyStates.ToStateAsync("fly_item", (string) null);
        }
    }
}
