/*
 * Plays the Pick Pack round summary by filling item slots and three point labels, then stepping
 * the summary and pack state holders. Init fills the slots and labels, and ShowAsync picks a
 * summary state by item count. ShowAvailablePackAsync and HideAsync drive the pack and summary
 * holders through the same state mechanism.
 */
using System.Threading.Tasks;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using BB.Utils;
using Monosyne.Components;
using Monosyne.Content;
using Monosyne.Debugging;
using Monosyne.Scene.V3;
using BB.Assets;
using BB.Bingo.RoomBasis.RoundSummary.Common;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3.Widgets;
using Monosyne.Scene.V3.Widgets.Lists;

namespace BB.Bingo.RoomModules.PickPack.RoundSummary.Views
{
    internal class PickPackSummaryAnimView : RoundSummaryPartialViewBase, IPickPackSummaryAnimView
    {
        private readonly IControlComponentHolder _summaryStates;
        private readonly IControlComponentHolder _packStates;
        private readonly AbstractTextRendererNode _oldPointsTextNode;
        private readonly AbstractTextRendererNode _totalPointsTextNode;
        private readonly AbstractTextRendererNode _collectedPointsTextNode;
        private readonly PickPackItemComponent[] _itemComponents;

        public PickPackSummaryAnimView(ContainerNode rootNode, IHierarchicContentManager contentManager)
            : base(rootNode, contentManager)             
        {
            _summaryStates = rootNode.FindByIdAndVerify<IControlComponentHolder>("summary");
            _packStates = rootNode.FindByIdAndVerify<IControlComponentHolder>("packs_cont");
            _collectedPointsTextNode = rootNode.FindByIdAndVerify<AbstractTextRendererNode>("tf_total");       
            _oldPointsTextNode = rootNode.FindByIdAndVerify<AbstractTextRendererNode>("tf_old");
            _totalPointsTextNode = rootNode.FindByIdAndVerify<AbstractTextRendererNode>("tf_new");
            // Creates one component per item_{index} container in the scene; these are the slots
            // that Init fills.
            _itemComponents = _rootNode.FindByIndexFormat<ContainerNode>("item_{0}").SelectArray(n => new PickPackItemComponent(n));
        }

        public void Init(int collectedPoints, int newPoints, int oldPoints, PickPackItemsModel[] items)
        {    
            // Item i goes to slot i, so items must not outnumber the item_ slots; any extra slots
            // keep whatever they showed before.
            items.ForEach((c, i) => 
            {
                _itemComponents[i].SetupItem(c);
            });

            _collectedPointsTextNode.SetText(collectedPoints.ToCommaSeparatedString());
            _totalPointsTextNode.SetText(newPoints.ToCommaSeparatedString());
            _oldPointsTextNode.SetText(oldPoints.ToCommaSeparatedString());
        }

        /// <summary>
        /// An itemCount of 3 picks state summary_3; a count with no matching state in the scene has
        /// no fallback here.
        /// </summary>
        public Task ShowAsync(int itemCount) => _summaryStates.ToStateAsync($"summary_{itemCount}");

        /// <summary>
        /// Unlike the pre-round widget, there is no default state here: a packId of 0 asks for
        /// pack_0.
        /// </summary>
        public Task ShowAvailablePackAsync(int packId) => _packStates.ToStateAsync($"pack_{packId}");

        public Task HideAsync() => _summaryStates.ToStateAsync("hide");
    }
}
