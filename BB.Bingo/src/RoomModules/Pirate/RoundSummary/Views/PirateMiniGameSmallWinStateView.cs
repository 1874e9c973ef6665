/*
 * View for the Pirate minigame small-win step of the round summary. It moves the "modes" holder
 * between small-win show, hide and map-appear states and fills the map progress bar and its label.
 * It also exposes a fly-rewards component built on the same root node.
 */
using BB.Bingo.RoomBasis.RoundSummary.Common;
using BB.Bingo.RoomBasis.RoundSummary.SummaryScreen.Common.Views;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using Monosyne.Content;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;
using System.Threading.Tasks;

namespace BB.Bingo.RoomModules.Pirate.RoundSummary.Views
{
    internal class PirateMiniGameSmallWinStateView : RoundSummaryPartialViewBase, IPirateMiniGameSmallWinStateView
    {
        private readonly IControlComponentHolder _rootStates;

        public PirateMiniGameSmallWinStateView(ContainerNode rootNode, IHierarchicContentManager contentManager) : base(rootNode, contentManager)
        {
            _rootStates = _rootNode.FindById<IControlComponentHolder>("modes");
            FlyRewardsComponent = new PirateRoundSummaryFlyRewardsComponent(rootNode);
        }

        public IPirateRoundSummaryFlyRewardsComponent FlyRewardsComponent { get; }

        /// <summary>
        /// Uses raw counts, not percentages: the bar's maximum becomes size and its value becomes
        /// value. E.g. 3 and 10 also give the label "3/10".
        /// </summary>
        public void SetMapProgress(int value, int size)
        {
            var bar = _rootNode.FindById<Monosyne.Scene.V3.Widgets.ProgressBarNode>("map_progress");
            bar.Numeric.Max = size;
            bar.Numeric.Value = value;
            _rootNode.FindById<Monosyne.Scene.V3.AbstractTextRendererNode>("progress_text").SetText($"{value}/{size}");
        }

        public Task ShowAsync() => _rootStates.ToStateAsync("show_smallwin");

        public Task HideAsync() => _rootStates.ToStateAsync("hide_smallwin");
        public async Task ShowMapAsync()
        {
            await _rootStates.ToStateAsync("map_appear");
        }
    }
}
