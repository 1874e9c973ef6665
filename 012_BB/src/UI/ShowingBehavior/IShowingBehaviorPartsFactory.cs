using BB.Controllers;
using BB.UI.ShowingBehavior.BlockingBehaviors;
using Monosyne.Scene.V3;
using BB.UI.ShowingBehavior.Settings;

namespace BB.UI.ShowingBehavior
{
    /// <summary>
    /// Each method builds one IPartBehavior around the given child. All inputs are passed with
    /// "in", so a method cannot reassign the caller's variables; AnimationObject also hands back
    /// the node it creates through its out parameter.
    /// </summary>
    public interface IShowingBehaviorPartsFactory
    {
        IPartBehavior AnimationObject(in AbstractNode child, out AnimationNode node);
        IPartBehavior Scalable(in AbstractNode child, in ScalableSettings scalableSettings);
        IPartBehavior Scale(in AbstractNode child, in IScalableNode scalableNode, in ScaleSettings scaleSettings);
        IPartBehavior Fade(in AbstractNode child, in FadeSettings fadeSettings);
        IPartBehavior FadeAnimated(in AbstractNode child, in FadeAnimationSettings fadeAnimationSettings);
        IPartBehavior Move(in AbstractNode child, in IMovableNode movableNode, in MoveSettings settings);
        IPartBehavior Add(in ContainerNode view, in AbstractNode childCanvas);
        IPartBehavior CancelOnTapOutside(in AbstractNode child, in ContainerNode childContent, in CancelOnTapOutsideSettings cancelOnTapOutsideSettings);
        IPartBehavior Snapshot(in ContainerNode view, in AbstractNode childCanvas, in SnapshotSettings snapshotSettings);
    }
}
