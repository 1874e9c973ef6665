/*
 * Shows one milestone point on the game cycle track: a progress bar segment, the point count as
 * comma-separated text, a label placed on top for the last milestone and to the right for the
 * others, and a check mark once the milestone is reached. The constructor finds the nodes by id,
 * and Setup fills them from the values passed in.
 */
using BB.Assets;
using BB.Features.Teams.Common.Analytics;
using BB.Features.Teams.MainTeamScreen.GameCycle.Events;
using BB.Features.Teams.MainTeamScreen.GameCycle.Models;
using BB.Features.Views.Components;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using BB.UI;
using BB.Utils;
using ContentSystem.Scenes;
using Monosyne;
using Monosyne.Content;
using Monosyne.Events;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Image;
using Monosyne.Scene.V3.Layout;
using Monosyne.Scene.V3.Text;
using Monosyne.Scene.V3.Transform;
using Monosyne.Scene.V3.Widgets;
using Monosyne.Tools;
using Ioc;

namespace BB.Features.Teams.MainTeamScreen.GameCycle.Views
{
    internal class TeamGameCycleMilestonePointerView : UiControl, ITeamGameCycleMilestonePointerView
    {
        private readonly ProgressBarNode _milestone;
        private readonly IControlComponentHolder _checkMarkStates;
        private readonly IControlComponentHolder _labelPositionStates;
        private readonly AbstractTextRendererNode _amount;
        private readonly ControlNode _labelStates;
        private bool _isLast;

        public TeamGameCycleMilestonePointerView(ContainerNode rootNode, IHierarchicContentManager contentManager) : base(rootNode, contentManager)
        {
            _milestone = rootNode.FindByIdAndVerify<ProgressBarNode>("point_progress");
            _checkMarkStates = rootNode.FindByIdAndVerify<IControlComponentHolder>("point");
            _amount = rootNode.FindByIdAndVerify<AbstractTextRendererNode>("milestone_amount");
            _labelStates = rootNode.FindByIdAndVerify<ControlNode>("label");
            _labelPositionStates = rootNode.FindByIdAndVerify<IControlComponentHolder>("label_position");
        }

        public void Setup(float milestoneVisualProgress, int goalTarget, int userProgress, int points, bool isLast)
        {
            _isLast = isLast;
            // The bar's range comes from goalTarget and its value from milestoneVisualProgress,
            // not from userProgress.
            _milestone.Numeric.Max = goalTarget;
            _milestone.Numeric.Value = milestoneVisualProgress;
            _amount.SetText(points.ToCommaSeparatedString());
            _labelPositionStates.ToState(isLast ? "top" : "right");

            // A milestone counts as reached when the user's progress is at least its points. With
            // points at 500, a userProgress of 500 checks it and 499 does not. Nothing here clears
            // the check mark.
            if (userProgress >= points)
            {
                SetChecked();
            }
        }

        public void HideLabel()
        {
            _labelStates.ToState("none");
        }

        private static bool IsInRange(Vector2D vector, Vector2D top, Vector2D bottom)
        {
            return vector.Y >= top.Y && vector.Y <= bottom.Y;
        }

        private void SetChecked()
        {
            // Checking a point also hides its label, so reached milestones show only the mark.
            _checkMarkStates.ToState("check");
            HideLabel();
        }
    }
}
