/*
 * Drives a round summary progress panel on a percent scale. The constructor looks up the percent
 * label, the fill bar and three state holders by id, and caps the bar at 100. SetProgress applies
 * a value immediately, while the Get methods build Monosyne actions that animate the bar and label
 * or switch panel states, leaving the caller to run them.
 */
using System.Threading.Tasks;
using BB.Bingo.RoomBasis.RoundSummary.Common;
using BB.MonosyneExt;
using BB.MonosyneExt.Actions;
using BB.MonosyneExt.Utils;
using Monosyne.Actions;
using Parallel = Monosyne.Actions.Parallel;
using Monosyne.Content;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;
using Monosyne.Utils;

namespace BB.Bingo.RoomModules.Pyramid.RoundSummary.Views
{
    internal class PyramidSummaryProgressView: RoundSummaryPartialViewBase, IPyramidSummaryProgressView
    {
        private const int FullPercentValue = 100;
        private const int IncreasingTimeMs = 1300;
        private readonly AbstractTextRendererNode _percentTextNode;
        private readonly ProgressBarNode _progressBar;
        private readonly Monosyne.Scene.Components.IControlComponentHolder _rootStates;
        private readonly Monosyne.Scene.Components.IControlComponentHolder _progressTextStates;
        private readonly Monosyne.Scene.Components.IControlComponentHolder _markerStates;

        public PyramidSummaryProgressView(ContainerNode rootNode, IHierarchicContentManager contentManager) : 
            base(rootNode, contentManager)
        {
            _percentTextNode = _rootNode.FindById<ContainerNode>("marker_value").FindById<AbstractTextRendererNode>("progress_txt");
            _progressBar = _rootNode.FindById<ProgressBarNode>("progress_fill");
            _rootStates = _rootNode.FindById<Monosyne.Scene.Components.IControlComponentHolder>("item_summary");
            _progressTextStates = _rootNode.FindById<Monosyne.Scene.Components.IControlComponentHolder>("cap_cont");
            _markerStates = _rootNode.FindById<Monosyne.Scene.Components.IControlComponentHolder>("marker_value");
  
            // Capping the bar at 100 lets the bar value and the label text both be read as the
            // same percentage.
            _progressBar.Numeric.Max = FullPercentValue;
        }

        public void SetProgress(int currentProgressPercentValue)
        {
            _progressBar.Numeric.Value = currentProgressPercentValue;
            _percentTextNode.SetText(currentProgressPercentValue.ToString());
        }

        /// <summary>
        /// The bar and the label animate together over 1300 ms with linear interpolation. The
        /// label's start value is read from the bar when the action is built, so SetProgress(40)
        /// followed by GetIncreaseAction(75) counts the text from 40 to 75. Calling SetProgress
        /// after the action is built does not move that start.
        /// </summary>
        public AbstractAction GetIncreaseAction(int endPercentValue)
        {
            return new Parallel(
                new AnimateProgressBarValueAction(
                    _progressBar,
                    endPercentValue,
                    IncreasingTimeMs,
                    MathHelper.LinearFloatInterpolationDelegate),
                new AnimateTextLabelIntValueAction(
                    _percentTextNode,
                    (int) _progressBar.Numeric.Value,
                    endPercentValue,
                    IncreasingTimeMs,
                    MathHelper.LinearIntInterpolationDelegate)
            );
        }

        public AbstractAction GetHighlightAction()
        {
            return _rootStates.ChangeStateAndWait("highlight");
        }

        /// <summary>
        /// The marker switches to its hide state as soon as this method is called, not when the
        /// returned action runs; only the progress text change is part of the action.
        /// </summary>
        public AbstractAction GetWinAction()
        {
            _markerStates.ToState("hide");
            return _progressTextStates.ChangeStateAndWait("show");
        }
    }
}
