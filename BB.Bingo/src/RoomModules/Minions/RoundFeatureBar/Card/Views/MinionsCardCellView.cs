/*
 * Card cell for the Minions card that has no highlight effect and ties daub text to the daub
 * lifecycle: text is queued whenever a daub activates, valid or not, and dequeued when it
 * deactivates.
 */
using System.Threading;
using System.Threading.Tasks;
using BB.Bingo.RoomBasis.BingoCards.Card.Cell;
using Monosyne;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3.Widgets;

namespace BB.Bingo.RoomModules.Minions.RoundFeatureBar.Card.Views
{
    internal class MinionsCardCellView : CardCellViewBase
    {
        public MinionsCardCellView(AbstractButtonNode button, IControlComponentHolder textStylesStates, Size dauberSize) : base(button, textStylesStates, dauberSize)
        {
        }

        public override Task HighlightAsync(CancellationToken token)
        {
            return Task.CompletedTask;
        }

        public override void ResetHighlight()
        {
        }

        public override void OnDaubActivating(bool isValidDaub)
        {
            QueueDaubText();
        }


        public override void OnDaubDeactivating()
        {
            DeQueueDaubText();
        }
    }
}
