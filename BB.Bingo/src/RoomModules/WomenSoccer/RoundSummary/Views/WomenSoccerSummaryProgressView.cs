/*
 * Shows the round's ball count in the summary. SetMode picks the "mode_N" state, and
 * ShowProgressAsync writes the count, then plays "show" and returns its task.
 */
using System.Threading.Tasks;
using BB.Bingo.RoomBasis.RoundSummary.Common;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using Monosyne.Content;
using Monosyne.Scene.V3;
using Monosyne.Scene.Components;

namespace BB.Bingo.RoomModules.WomenSoccer.RoundSummary.Views
{
    internal class WomenSoccerSummaryProgressView : RoundSummaryPartialViewBase, IWomenSoccerSummaryProgressView
    {
        public WomenSoccerSummaryProgressView(ContainerNode rootNode, IHierarchicContentManager contentManager) : base(rootNode, contentManager)
        {
            _progressStates = rootNode.FindByIdAndVerify<IControlComponentHolder>("summary");
            _ballsCountText = rootNode.FindByIdAndVerify<AbstractTextRendererNode>("tf_counter");
        }

        private readonly AbstractTextRendererNode _ballsCountText;
        private readonly IControlComponentHolder _progressStates;

        public void SetMode(int index)
        {
            _progressStates.ToState(string.Format("mode_{0}", index));
        }

        public Task ShowProgressAsync(int ballsCount)
        {
            // The text is written before the switch to "show"; 4 balls reads "x4".
            _ballsCountText.SetText("x" + ballsCount);
            return _progressStates.ToStateAsync("show");
        }
    }
}
