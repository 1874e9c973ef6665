/*
 * Scene wrapper for the collected-items summary that looks up three nodes by id when constructed.
 * Two are state holders: "fuel" for the mode and "summary" for visibility. The third is the
 * "amount_tf" text node. SetMode switches the mode holder to "mode_" plus the index, so 2 gives
 * "mode_2". The count is shown with an "x" prefix, so 5 gives "x5". ShowAsync completes when the
 * "summary" holder finishes its transition to "show".
 */
using System.Threading.Tasks;
using BB.Bingo.RoomBasis.RoundSummary.Common;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using Monosyne.Content;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;

namespace BB.Bingo.RoomModules.CatchAndFire.RoundSummary.Views
{
    internal class CatchAndFireSummaryCollectedItemsView : RoundSummaryPartialViewBase, ICatchAndFireSummaryCollectedItemsView
    {
        #region Fields

        private readonly IControlComponentHolder _modeStates;
        private readonly IControlComponentHolder _viewStates;
        private readonly AbstractTextRendererNode _collectedItemsCountNode;

        #endregion


        #region Constructors

        public CatchAndFireSummaryCollectedItemsView(ContainerNode rootNode, IHierarchicContentManager contentManager) : base(rootNode, contentManager)
        {
            _modeStates = rootNode.FindById<IControlComponentHolder>("fuel");
            _viewStates = rootNode.FindById<IControlComponentHolder>("summary");
            _collectedItemsCountNode = rootNode.FindById<AbstractTextRendererNode>("amount_tf");
        }

        #endregion


        #region Methods

        public void SetMode(int index)
        {
            _modeStates.ToState($"mode_{index}");
        }

        public void SetCollectedItemsCount(int collectedItemsCount)
        {
            _collectedItemsCountNode.SetText("x" + collectedItemsCount);
        }

        public Task ShowAsync()
        {
            return _viewStates.ToStateAsync("show");
        }

        #endregion
    }
}
