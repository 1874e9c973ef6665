/*
 * Describes a reward's flight path: a placeholder node, a start point, two Bezier points and a
 * destination, plus a setter for the layout element bounds.
 */
using Monosyne;
using Monosyne.Scene.V3;

namespace BB.Features.Teams.CollectMilestones.Views
{
    internal interface ITeamsCollectMilestonesFlyTrajectoryComponent
    {
        ContainerNode RewardPlaceholder { get; }

        Vector2D RewardStartPoint { get; }

        Vector2D FirstBezierPoint { get; }

        Vector2D SecondBezierPoint { get; }

        Vector2D DestinationPoint { get; }

        void SeLayoutElementBounds(Rectangle rectangle);
    }
}
