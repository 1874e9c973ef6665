/*
 * Gives a reward view whose content is a brand-new container node with no children.
 */
namespace BB.Features.Rewards.Views
{
    using BB.Assets;
    using Monosyne;
    using Monosyne.Scene.V3;

    public class DummyRewardView : ContentViewBase
    {
        public DummyRewardView(Game game)
        {
            Content = new ContainerNode(game);
        }

        public override ContainerNode Content { get; }
    }
}
