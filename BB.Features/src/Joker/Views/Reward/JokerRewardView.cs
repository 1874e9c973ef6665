/*
 * The view type that the reward container loads from a remote resource. It adds nothing beyond the
 * UiControl base.
 */
using BB.Assets;
using Monosyne.Content;
using Monosyne.Scene.V3;

namespace BB.Features.Joker.Views.Reward
{
    internal class JokerRewardView : UiControl, IJokerRewardView
    {
        public JokerRewardView(ContainerNode rootNode, IHierarchicContentManager contentManager)
            : base(rootNode, contentManager)
        {
        }
    }
}
