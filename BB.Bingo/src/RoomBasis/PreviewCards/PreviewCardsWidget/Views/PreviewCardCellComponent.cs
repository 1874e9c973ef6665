/*
 * Wraps one preview cell node: it finds the number text node and its state holder, captures the
 * cell position once, and maps CardCellTextStyle values to named text states.
 */
using BB.Bingo.RoomBasis.BingoCards.Card.Cell;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using Monosyne;
using Monosyne.Scene.V3;
using Monosyne.Scene.Components;

namespace BB.Bingo.RoomBasis.PreviewCards.PreviewCardsWidget.Views
{
    internal class PreviewCardCellComponent : IPreviewCardCellComponent
    {
        private readonly AbstractTextRendererNode _numberTextNode;
        private readonly IControlComponentHolder _numberTextStates;

        public PreviewCardCellComponent(AbstractNode rootNode)
        {
            _numberTextNode = rootNode.FindByIdAndVerify<AbstractTextRendererNode>("numbers");
            _numberTextStates = rootNode.FindByIdAndVerify<IControlComponentHolder>("text_states");

            // Read once here, so later moves of the node are not reflected.
            Position = rootNode.TransformModel.Position;
        }

        public Vector2D Position { get; }

        public void SetText(string text) => _numberTextNode.SetText(text);

        public void ChangeTextStyle(CardCellTextStyle style)
        {
            // A style outside these three cases leaves the current state unchanged.
            switch (style)
            {
                case CardCellTextStyle.Default:
                    _numberTextStates.ToState("default_text");
                    break;
                case CardCellTextStyle.Daubed:
                    _numberTextStates.ToState("daub");
                    break;
                case CardCellTextStyle.Empty:
                    _numberTextStates.ToState("empty");
                    break;
            }
        }

        /// <summary>
        /// Takes a raw state name, bypassing the style mapping.
        /// </summary>
        public void ChangeTextStyle(string styleName) => _numberTextStates.ToState(styleName);
    }
}
