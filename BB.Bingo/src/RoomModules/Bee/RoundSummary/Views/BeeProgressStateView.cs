/*
 * Drives the progress part of the bee round summary. It writes the main and additional progress
 * numbers as comma-separated text. It switches the charge-bar skin to the current mode and plays
 * the summary show transition. It can also set the promo holder to its "on" state for fast mode.
 * All nodes are resolved by id in the constructor, so the setters touch only cached nodes.
 */
using System.Threading.Tasks;
using BB.Bingo.RoomBasis.RoundSummary.Common;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using Monosyne.Content;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;

namespace BB.Bingo.RoomModules.Bee.RoundSummary.Views
{
    internal class BeeProgressStateView : RoundSummaryPartialViewBase, IBeeProgressStateView
    {
        private readonly IControlComponentHolder _progressStates;
        private readonly AbstractTextRendererNode _progressTextNode;
        private readonly AbstractTextRendererNode _additionalProgressTextNode;
        private readonly IControlComponentHolder _boostStates;
        private readonly IControlComponentHolder _chargeBarStates;

        public BeeProgressStateView(ContainerNode rootNode, IHierarchicContentManager contentManager) : base(rootNode, contentManager)
        {
            _progressStates = _rootNode.FindById<IControlComponentHolder>("summary");
            _progressTextNode = _rootNode.FindById<AbstractTextRendererNode>("progress_tf");
            _additionalProgressTextNode = _rootNode.FindById<AbstractTextRendererNode>("progress_additional_tf");
            _boostStates = rootNode.FindById<IControlComponentHolder>("promo_summary");
            _chargeBarStates = _rootNode.FindById<IControlComponentHolder>("skin");
        }

        public void SetProgress(int progress)
        {
            _progressTextNode.SetText(progress.ToCommaSeparatedString());
        }
        
        public void SetAdditionalProgress(int progress)
        {
            _additionalProgressTextNode.SetText(progress.ToCommaSeparatedString());
        }
        
        public Task ShowProgressAsync(int currentMode)
        {
            // The skin state name is built from the mode; for example, mode 2 gives "x2". The
            // switch is immediate and happens before the awaited show transition starts.
            _chargeBarStates.ToState($"x{currentMode}");
            return _progressStates.ToStateAsync("show");
        }

        public void SetFastModeState()
        {
            _boostStates.ToState("on");
        }
    }
}
