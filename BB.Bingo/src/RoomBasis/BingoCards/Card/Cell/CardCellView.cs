/*
 * Concrete cell view that maps daub activation and deactivation to the base class's daub text
 * counter. It drives highlight states on the button's item_states child, which the constructor
 * looks up by id.
 */
using System.Threading;
using System.Threading.Tasks;
using BB.Bingo.Common.Nodes;
using BB.Bingo.Common.Views;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using Monosyne;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;

namespace BB.Bingo.RoomBasis.BingoCards.Card.Cell
{
    internal class CardCellView : CardCellViewBase
    {
        private readonly IControlComponentHolder _cellStates;

        public CardCellView(
            AbstractButtonNode button,
            IControlComponentHolder textStylesStates,
            Size dauberSize)
            : base(button, textStylesStates, dauberSize)
        {
            _cellStates = button.FindByIdAndVerify<IControlComponentHolder>("item_states");
        }

        public override void OnDaubActivating(bool isValidDaub)
        {
            QueueDaubText();
        }

        public override void OnDaubDeactivating()
        {
            DeQueueDaubText();
        }

        public override void ResetHighlight()
        {
            // Returning to default uses the safe state switch, while highlighting awaits the async
            // transition with the caller's token.
            _cellStates.ToStateSafe("default");
        }

        public override Task HighlightAsync(CancellationToken token)
        {
            return _cellStates.ToStateAsync("highlight", token);
        }
    }
}
