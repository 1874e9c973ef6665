using BB.Controllers;
using Monosyne.Scene.V3;
using BB.UI.ShowingBehavior.Settings;

namespace BB.UI.ShowingBehavior
{
    /// <summary>
    /// Each method builds one IPartBehavior around the given child; AnimationObject also hands
    /// back the node it creates through its out parameter.
    /// </summary>
    public interface IShowingBehaviorPartsFactory
    {
        IPartBehavior AnimationObject(AbstractNode child, out AnimationNode node);
        IPartBehavior Scalable(AbstractNode child, ScalableSettings scalableSettings);
        IPartBehavior Scale(AbstractNode child, IScalableNode scalableNode, ScaleSettings scaleSettings);
        IPartBehavior Fade(AbstractNode child, FadeSettings fadeSettings);
        IPartBehavior FadeAnimated(AbstractNode child, FadeAnimationSettings fadeAnimationSettings);
        IPartBehavior Move(AbstractNode child, IMovableNode movableNode, MoveSettings settings);
        IPartBehavior Add(ContainerNode view, AbstractNode childCanvas);
        IPartBehavior CancelOnTapOutside(AbstractNode child, ContainerNode childContent, CancelOnTapOutsideSettings cancelOnTapOutsideSettings);
        IPartBehavior Snapshot(ContainerNode view, AbstractNode childCanvas, SnapshotSettings snapshotSettings);
    }
}
