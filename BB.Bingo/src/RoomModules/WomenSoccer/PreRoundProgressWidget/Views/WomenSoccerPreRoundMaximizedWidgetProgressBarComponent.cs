/*
 * Wraps a tier progress bar and the start placeholder that holds its milestone markers. The
 * constructor measures the offset from the start placeholder to the finish placeholder, so callers
 * can space milestones along the bar. For example, a start at (100, 20) and a finish at (700, 20)
 * give a length of 600 and a height of 0.
 */
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;
using BB.Assets;
using BB.MonosyneExt;
using BB.Utils;

namespace BB.Bingo.RoomModules.WomenSoccer.PreRoundProgressWidget.Views
{
    internal class WomenSoccerPreRoundMaximizedWidgetProgressBarComponent : IWomenSoccerPreRoundMaximizedWidgetProgressBarComponent
    {
        #region Fields

        private readonly ProgressBarNode _progressBarNode;
        private readonly ContainerNode _milestonesPlaceholder;

        #endregion

        #region Constructors

        public WomenSoccerPreRoundMaximizedWidgetProgressBarComponent(AbstractNode rootNode)
        {
            _progressBarNode = rootNode.FindByIdAndVerify<ProgressBarNode>("tier_progress");
            _milestonesPlaceholder = rootNode.FindByIdAndVerify<ContainerNode>("ms_ph_start");

            var milestonesFinishPlaceholder = rootNode.FindByIdAndVerify<ContainerNode>("ms_ph_finish");

            // Both values are plain differences and can be negative if the finish node sits left
            // of or above the start node.
            MilestonesPlaceholderLength = milestonesFinishPlaceholder.TransformModel.PositionX - _milestonesPlaceholder.TransformModel.PositionX;
            MilestonesPlaceholderHeight = milestonesFinishPlaceholder.TransformModel.PositionY - _milestonesPlaceholder.TransformModel.PositionY;
        }

        #endregion

        #region Properties

        public float MilestonesPlaceholderLength { get; }
        public float MilestonesPlaceholderHeight { get; }

        #endregion

        #region IWomenSoccerPreRoundMaximizedWidgetProgressBarComponent implementation

        public void SetProgress(float value)
        {
            _progressBarNode.Numeric.Value = value;
        }

        /// <summary>
        /// Milestones become children of the start placeholder, so their positions are relative to
        /// it. Each element is cast to `IContentView`, and any element that is not one throws
        /// `InvalidCastException`.
        /// </summary>
        public void AddMilestoneViews(IWomenSoccerPreRoundMaximizedWidgetProgressMilestoneView[] views)
        {
            views.ForEach(x => _milestonesPlaceholder.AddChild((IContentView)x));
        }

        #endregion
    }
}
