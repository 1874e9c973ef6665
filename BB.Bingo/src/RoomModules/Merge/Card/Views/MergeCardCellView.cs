/*
 * Adapts a merge-card cell button to the shared cell view base. Daub changes are forwarded to the
 * cell's tile component, and the cell's number text is hidden while it is daubed. Highlighting
 * does nothing for these cells.
 */
using System.Threading;
using System.Threading.Tasks;
using BB.Bingo.RoomBasis.BingoCards.Card.Cell;
using BB.MonosyneExt;
using Monosyne;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3.Widgets;

namespace BB.Bingo.RoomModules.Merge.Card.Views
{
    internal class MergeCardCellView : CardCellViewBase
    {
        private readonly IMergeCardTileComponent _tileComponent;


        /// <summary>
        /// The base receives the "text_states" holder looked up under the button, so every cell
        /// button node must contain that child.
        /// </summary>
        public MergeCardCellView
            (AbstractButtonNode button
            , Size dauberSize
            , IMergeCardTileComponent tileComponent)
            : base(button: button
                , states: button.FindByIdAndVerify<IControlComponentHolder>("text_states")
                , dauberSize)
        {
            _tileComponent = tileComponent;
        }


        public override void OnDaubActivating(bool isValidDaub)
        {
            _tileComponent.SetDaubedTileState(isValidDaub);
            QueueHideText();
        }

        public override void OnDaubDeactivating()
        {
            _tileComponent.SetNormalTileState();
            DeQueueHideText();
        }


        public override Task HighlightAsync(CancellationToken token) => Task.CompletedTask; 

        public override void ResetHighlight() { }
    }
}
