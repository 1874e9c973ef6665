/*
 * Places milestone markers and fills the progress bar on the compact widget. The usable length is
 * the X distance from the "ms_ph_start" placeholder to the "ms_ph_finish" placeholder, measured
 * once. Milestones become children of the start placeholder, so their X is measured from it.
 */
using BB.Assets;
using BB.MonosyneExt;
using Monosyne.Renderers;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;

namespace BB.Bingo.RoomModules.Thanksgiving.PreRoundProgressWidget.Views
{
    internal class ThanksgivingProgressWidgetMilestonesIndicatorComponent : IThanksgivingProgressWidgetMilestonesIndicatorComponent
    {
        private readonly ProgressBarNode _progressBar;
        private readonly ContainerNode _milestonePlaceholder;
        private readonly float _progressBarLength;

        public ThanksgivingProgressWidgetMilestonesIndicatorComponent(
            AbstractNode rootNode)
        {
            _progressBar = rootNode.FindById<ProgressBarNode>("progress_item");

            _milestonePlaceholder = rootNode.FindById<ContainerNode>("ms_ph_start");

            var milestoneEndPlaceholder = rootNode.FindById("ms_ph_finish");

            _progressBarLength = milestoneEndPlaceholder.TransformModel.Position.X
                                 - _milestonePlaceholder.TransformModel.Position.X;
        }

        /// <summary>
        /// positionPercent is a fraction of the length. For example, a start at 20 and a finish at
        /// 320 give a length of 300, so 0.25 puts the marker 75 from the start.
        /// </summary>
        public void AddMilestoneView(int milestoneNumber, float positionPercent, IThanksgivingProgressWidgetMilestoneView milestoneView)
        {
            milestoneView.SetPosition(positionPercent * _progressBarLength);

            _milestonePlaceholder.AddChild(milestoneView);
        }

        public void SetProgress(int minValue, int value, int maxValue)
        {
            _progressBar.Numeric.SetValues(minValue, value, maxValue);
        }
    }
}
