/*
 * The compact widget's progress track. It finds the progress bar and the start and finish
 * placeholders, sets the bar's progress value, and places milestone views along the track as
 * fractions of the start-to-finish length.
 */
using BB.Assets;
using BB.MonosyneExt;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;

namespace BB.Bingo.RoomModules.PlainTrail.PreRoundWidget.Views
{
    internal class PlainTrailPreRoundWidgetMilestonesIndicatorComponent : IPlainTrailPreRoundWidgetMilestonesIndicatorComponent
    {
        private readonly ProgressBarNode _progressBar;
        private readonly ContainerNode _milestonePlaceholder;
        private readonly float _progressBarLength;

        public PlainTrailPreRoundWidgetMilestonesIndicatorComponent(AbstractNode rootNode)
        {
            _progressBar = rootNode.FindByIdAndVerify<ProgressBarNode>("progress_item");
            _milestonePlaceholder = rootNode.FindByIdAndVerify<ContainerNode>("ms_ph_start");
            var finishPointPlaceholder = rootNode.FindByIdAndVerify<AbstractNode>("ms_ph_finish");
            // For example, a start at X 10 and a finish at X 310 give a length of 300.
            _progressBarLength = finishPointPlaceholder.TransformModel.Position.X -
                _milestonePlaceholder.TransformModel.Position.X;
        }

        public void AddMilestoneView(int milestoneNumber, float positionPercent, IPlainTrailPreRoundWidgetMilestoneView milestoneView)
        {
            // A fraction of 0.5 with a length of 300 puts the view at X 150, relative to the start
            // placeholder it is added to.
            milestoneView.SetPosition(positionPercent * _progressBarLength);
            _milestonePlaceholder.AddChild(milestoneView);
        }

        public void SetProgress(float value)
        {
            _progressBar.Numeric.Value = value;
        }
    }
}
