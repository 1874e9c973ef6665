/*
 * Desktop view for the pre-round progress bar. It finds the fill bar and a single percent label by
 * id, and SetProgress writes the value, the maximum and the display percent into them without
 * animation.
 */
using BB.Assets;
using BB.MonosyneExt;
using BB.Utils;
using Monosyne.Content;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;

namespace BB.Bingo.RoomModules.Doors.PreRoundProgressBar
{
    public class DoorsPreRoundProgressBarViewNotMobile : UiControl, IDoorsPreRoundProgressBarView
    {
        private readonly ProgressBarNode _progressBarNode;
        private readonly AbstractTextRendererNode _progressTextNode;

        public DoorsPreRoundProgressBarViewNotMobile(
            ContainerNode rootNode,
            IHierarchicContentManager contentManager
        ) : base(rootNode, contentManager)
        {
            _progressBarNode = rootNode.FindById<ProgressBarNode>("progress_fill");
            _progressTextNode = _rootNode.FindById<AbstractTextRendererNode>("progress_txt");
        }

        /// <summary>
        /// The bar and the label get the same value and maximum, so fill and text stay in step.
        /// </summary>
        public void SetProgress(int value, int maxValue)
        {
            _progressBarNode.Numeric.Max = maxValue;
            _progressBarNode.Numeric.Value = value;
            _progressTextNode.SetText(MathUtils.GetDisplayPercent(value, maxValue).ToString());
        }
    }
}
