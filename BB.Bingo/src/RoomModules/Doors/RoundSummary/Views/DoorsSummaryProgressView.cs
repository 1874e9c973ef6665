/*
 * Drives the Doors summary progress bar and its percent label together. Initialize must come
 * first: it sets the bar range and start value and stores them for GetIncreaseAction.
 * GetIncreaseAction animates both bar and label, and GetWinAction switches the top and summary
 * nodes to their win states.
 */
using BB.Bingo.RoomBasis.RoundSummary.Common;
using BB.Bingo.RoomBasis.RoundSummary.SummaryScreen.Common.Views;
using BB.MonosyneExt;
using BB.MonosyneExt.Actions;
using BB.MonosyneExt.Utils;
using BB.Utils;
using Monosyne;
using Monosyne.Actions;
using Monosyne.Content;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;
using Monosyne.Utils;

namespace BB.Bingo.RoomModules.Doors.RoundSummary.Views
{
    internal class DoorsSummaryProgressView : RoundSummaryPartialViewBase, IDoorsSummaryProgressView
    {
        /// <summary>
        /// Both the bar fill and the percent label animate over this same duration.
        /// </summary>
        private const int IncreasingTimeMs = 1300;
        
        private readonly AbstractTextRendererNode _percentTextNode;
        private readonly ProgressBarNode _progressBar;
        private readonly IControlComponentHolder _topNode;
        private readonly IControlComponentHolder _rootStates;

        private int _maxValue;
        private int _startValue;

        public DoorsSummaryProgressView(ContainerNode rootNode, IHierarchicContentManager contentManager) : base(rootNode, contentManager)
        {
            _percentTextNode = _rootNode
                .FindById<ContainerNode>("marker_value")
                .FindById<AbstractTextRendererNode>("progress_txt");
            _progressBar = _rootNode.FindById<ProgressBarNode>("progress_fill");
            _topNode = _rootNode.FindById<IControlComponentHolder>("top");
            _rootStates = _rootNode.FindById<IControlComponentHolder>("item_summary");
        }

        public void Initialize(int maxValue, int startValue)
        {
            // Stored because GetIncreaseAction needs them to compute the label's starting percent.
            _maxValue = maxValue;
            _startValue = startValue;
            _progressBar.Numeric.Max = maxValue;
            _progressBar.Numeric.Value = startValue;
            _percentTextNode.SetText(MathUtils.GetDisplayPercent(startValue, _maxValue).ToString());
        }

        public AbstractAction GetIncreaseAction(int endValue)
        {
            // Runs both animations in parallel with linear interpolation. The bar moves in raw
            // values up to endValue, while the label counts from the start percent to the end
            // percent.
            return new Parallel(
                new AnimateProgressBarValueAction(_progressBar, endValue, IncreasingTimeMs, MathHelper.LinearFloatInterpolationDelegate),
                new AnimateTextLabelIntValueAction(_percentTextNode, MathUtils.GetDisplayPercent(_startValue, _maxValue),
                    MathUtils.GetDisplayPercent(endValue, _maxValue), IncreasingTimeMs, MathHelper.LinearIntInterpolationDelegate));
        }

        public AbstractAction GetWinAction()
        {
           // Returns an action that finishes once both nodes have reached their states.
           return new Parallel(
               _topNode.ChangeStateAndWait("win"),
               _rootStates.ChangeStateAndWait("highlight"));
        }
    }
}
