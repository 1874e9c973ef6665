/*
 * Lays out one bingo card: the card view's size is the real size, the given size is the preferred
 * one, and stretching keeps the aspect ratio. Each time the element's rect changes, the resulting
 * scale is copied into the card view so the card draws at the laid-out size.
 */
using BB.Bingo.RoomBasis.BingoCards.Card;
using Monosyne;
using Monosyne.Layouts;
using Monosyne.Renderers;

namespace BB.Bingo.RoomBasis.BingoCards.RoundLayout.Layout
{
    internal class CardLayoutElement : StretchLayoutElement
    {
        private readonly Size _preferedSize;
        private readonly IBingoCard _card;

        public CardLayoutElement(IBingoCard card, Size preferedSize)
        {
            _preferedSize = preferedSize;
            _card = card;
            StretchMode = StretchMode.KeepAspectRatio;
        }

        protected override void GetRealSize(out SizeF sizeF)
        {
            sizeF = new SizeF(_card.View.GetCardSize(false));
        }

        protected override void GetPrefferedSize(out SizeF sizeF)
        {
            sizeF = new SizeF(_preferedSize);
        }

        protected override void OnElementRectChanged()
        {
            base.OnElementRectChanged();
            // The scale is read after the base update so it reflects the new rect.
            _card.View.LayoutScale = TransformModel.Scale;
        }
    }
}
