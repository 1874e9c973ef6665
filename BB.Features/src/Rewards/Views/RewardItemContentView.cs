/*
 * Wraps a container node supplied by the caller as reward content. The get-only property keeps
 * that same node for the view's whole life.
 */
namespace BB.Features.Rewards.Views
{
    using BB.Assets;
    using Monosyne;
    using Monosyne.Scene.V3;

    public class RewardItemContentView : ContentViewBase, IRewardItemContentView
    {
        public RewardItemContentView(ContainerNode content)
        {
            Content = content;
        }

        public override ContainerNode Content { get; }
    }
}
