/*
 * Scene node that hosts one card's layout element and hands the element its own transform model,
 * so the scale computed by layout is the node's scale.
 */
using BB.Bingo.RoomBasis.BingoCards.Card;
using Monosyne;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Layout;

namespace BB.Bingo.RoomBasis.BingoCards.RoundLayout.Layout
{
    internal class CardLayoutElementNode : LayoutElementNode<CardLayoutElement>
    {
        protected ICardView CardView;

        public CardLayoutElementNode(Game game, CardLayoutElement cardLayoutElement) : base(game, cardLayoutElement, 0)
        {
            LayoutElement.TransformModel = TransformModel;
        }
    }
}
