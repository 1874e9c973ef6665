/*
 * Binds the milestone panel: a button that raises Clicked, a state control, a progress bar and one
 * control per objective kind. SetObjective maps the objective type to an index from 0 to 2. It
 * switches the main control to "milestone_{index}" and sets that objective's own control to ready
 * or idle. SetCompleted switches the main control to its flag state instead.
 */
using System;
using System.Linq;
using BB.Assets;
using BB.Features;
using BB.Features.MapMilestones.Models;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using ContentSystem.Scenes;
using Monosyne;
using Monosyne.Components;
using Monosyne.Content;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;

namespace BB.App.Facelift.World.Islands.Views
{
    internal class IslandMilestoneView : ContentView, IIslandMilestoneView
    {
        private readonly ButtonNode _button;
        private readonly ControlNode _milestoneControl;
        private readonly ProgressBarNode _progress;
        private readonly ControlNode[] _milestones;


        public IslandMilestoneView(ContainerNode rootNode, IHierarchicContentManager contentManager)
            : base(rootNode, contentManager)
        {
            _button = rootNode.FindByIdAndVerify<ButtonNode>("milestone_btn");
            _milestoneControl = rootNode.FindByIdAndVerify<ControlNode>("milestone_stm");
            _progress = rootNode.FindByIdAndVerify<ProgressBarNode>("milestone_progress");
            // The controls are collected as "milestone_stm_0", "milestone_stm_1" and so on.
            // SetObjective indexes this array with 0 to 2, so the content must provide at least
            // three.
            _milestones = rootNode.FindByIndexFormat<ControlNode>("milestone_stm_{0}").ToArray();
            _button.Clicked += () => Clicked();
        }


        public event Action Clicked = () => {};


        public Vector2D GetStarPlaceholder(IContentView view)
        {
            // The result is relative to the given view's content, so a star can fly from another
            // view to this finish point.
            return Content.FindByIdAndVerify<ContainerNode>("star_finish_ph").CalculateRelativePosition(view.Content);
        }


        public void SetProgress(int min, int current, int max)
        {
            _progress.Numeric.SetValues(min, current, max);
        }


        public void SetCompleted()
        {
            _milestoneControl.ToState("milestone_flag");
        }


        /// <summary>
        /// For example, Plant with ready true gives "milestone_1" and sets _milestones[1] to
        /// "ready_to_collect". Any other enum value throws ArgumentOutOfRangeException before any
        /// state changes.
        /// </summary>
        public void SetObjective(MapMilestoneObjectiveType objective, bool ready)
        {
            int index;

            switch (objective)
            {
                case MapMilestoneObjectiveType.Island:
                    index = 0;
                    break;
                case MapMilestoneObjectiveType.Plant:
                    index = 1;
                    break;
                case MapMilestoneObjectiveType.Kiosk:
                    index = 2;
                    break;
                default:
                    throw new ArgumentOutOfRangeException(nameof(objective), objective, null);
            }

            _milestoneControl.ToState($"milestone_{index}");
            _milestones[index].ToState(ready ? "ready_to_collect" : "idle");
        }
    }
}
