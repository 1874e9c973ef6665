/*
 * One tool marker on the minimized track. It has three parts: a "tool" state component that shows
 * the tool type or the active or completed look, an "idle_blink" component for a shining idle
 * animation, and its own progress bar. The minimized widget sets its local X from progress times
 * track length.
 */
using BB.Assets;
using JetBrains.Annotations;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using Monosyne.Components;
using Monosyne.Content;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;

namespace BB.Bingo.RoomModules.ObstacleTrail.PreRoundProgress.Views
{
    internal class ObstacleTrailPreRoundProgressMinimizedToolView : ContentView,
        IObstacleTrailPreRoundProgressMinimizedToolView
    {
        [NotNull] private readonly IControlComponentHolder _toolStates;
        [NotNull] private readonly IControlComponentHolder _idleStates;
        [NotNull] private readonly ProgressBarNode _toolProgress;

        public ObstacleTrailPreRoundProgressMinimizedToolView([NotNull] ContainerNode content,
            [NotNull] IHierarchicContentManager contentManager) : base(content, contentManager)
        {
            _toolStates = content.FindByIdAndVerify<IControlComponentHolder>("tool");
            _idleStates = content.FindByIdAndVerify<IControlComponentHolder>("idle_blink");
            _toolProgress = content.FindByIdAndVerify<ProgressBarNode>("tool_progress");
        }

        public void SetPosition(float positionX)
        {
            Content.TransformModel.PositionX = positionX;
        }

        public void SetToolType(int type)
        {
            // Type 3 selects state "inv_3". ShowActiveState and ShowCompletedState use the same
            // component, so whichever of these three runs last decides what is shown.
            _toolStates.ToState($"inv_{type}");
        }

        public void SetToolProgress(float progress)
        {
            // The value goes straight into the bar's numeric; its range is whatever the bar node
            // defines.
            _toolProgress.Numeric.Value = progress;
        }

        public void ShowActiveState()
        {
            _toolStates.ToState("active");
        }

        public void ShowCompletedState()
        {
            _toolStates.ToState("completed");
        }

        public void SetShiningIdleAnimation()
        {
            // This uses the separate "idle_blink" component, so it does not replace the tool's
            // type, active or completed state.
            _idleStates.ToState("show");
        }
    }
}
