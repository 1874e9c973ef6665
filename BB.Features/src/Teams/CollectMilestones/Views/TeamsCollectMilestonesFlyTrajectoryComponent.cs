/*
 * Wraps one reward slot of the popup: it finds the slot's named child nodes under a root node. The
 * start, destination and two Bezier positions are read once in the constructor, so they do not
 * follow later moves of those nodes. SeLayoutElementBounds sets the bounding rectangle of the
 * "reward_bounds" node. The popup calls it when the slot's reward view reports its bounds.
 */
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using Monosyne;
using Monosyne.Scene.V3;

namespace BB.Features.Teams.CollectMilestones.Views
{
    internal class TeamsCollectMilestonesFlyTrajectoryComponent : ITeamsCollectMilestonesFlyTrajectoryComponent
    {
        private readonly ContainerNode _bounds;


        public TeamsCollectMilestonesFlyTrajectoryComponent(AbstractNode root)
        {
            // This is the only lookup here that is not verified.
            _bounds = root.FindById<ContainerNode>("reward_bounds");
            RewardPlaceholder = root.FindByIdAndVerify<ContainerNode>("reward_ph");
            RewardStartPoint = RewardPlaceholder.TransformModel.Position;
            DestinationPoint = root.FindByIdAndVerify<ContainerNode>("reward_outside_ph").TransformModel.Position;
            FirstBezierPoint = root.FindByIdAndVerify<ContainerNode>("reward_icon_fly_out_point").TransformModel.Position;
            SecondBezierPoint = root.FindByIdAndVerify<ContainerNode>("reward_icon_fly_out_point_2").TransformModel.Position;
        }

        public ContainerNode RewardPlaceholder { get; }
        
        public Vector2D RewardStartPoint { get; }

        public Vector2D FirstBezierPoint { get; }

        public Vector2D SecondBezierPoint { get; }

        public Vector2D DestinationPoint { get; }

        public void SeLayoutElementBounds(Rectangle rectangle)
        {
            _bounds.BoundingRect = rectangle;
        }
    }
}
