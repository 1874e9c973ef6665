/*
 * Builds the card cells, which all share one daub applier, one XP applier and one mod applier. The
 * constructor sets these up once, two of them from nodes in the room layout. Create writes the
 * cell's number into the view unless the cell is hidden, then wraps the model, the view, the
 * appliers and the error handler in a CardCell. Dispose releases the three appliers, which every
 * cell made here still holds.
 */
using BB.Bingo.Common.Nodes;
using BB.Bingo.Room.Common.Layout;
using BB.Bingo.RoomBasis.BingoCards.Card.Cell;
using BB.Bingo.RoomBasis.BingoCards.Card.DaubApplier;
using BB.Bingo.RoomBasis.BingoCards.Card.ModApplier;
using BB.Bingo.RoomBasis.BingoCards.Card.XpApplier;
using BB.Features.ErrorHandling;
using System;

namespace BB.Bingo.RoomBasis.BingoCards.Card
{
    internal class CardCellFactory : ICardCellFactory, IDisposable
    {
        private readonly IDaubApplier _daubApplier;
        private readonly IModApplier _modApplier;
        private readonly IXpApplier _xpApplier;
        private readonly IErrorHandler _errorHandler;

        public CardCellFactory(
            IDaubApplier daubApplier,
            Func<ReferenceRenderNode, IXpApplier> xpApplierFactory,
            IModApplyStrategyFactory modApplyStrategyFactory,
            Func<IModApplyStrategy, IModApplier> modApplierFactory,
            IBingoRoomLayoutView bingoRoomLayoutView,
            IErrorHandler errorHandler)
        {
            _daubApplier = daubApplier;
            _errorHandler = errorHandler;

            // The XP applier is bound to the "xp_animations" layout node; the mod applier gets a
            // strategy built for the "mod_animations" node.
            _xpApplier = xpApplierFactory(bingoRoomLayoutView.GetNode<ReferenceRenderNode>("xp_animations"));
            var modApplyStrategy = modApplyStrategyFactory.Create(bingoRoomLayoutView.GetNode<ReferenceRenderNode>("mod_animations"));
            _modApplier = modApplierFactory(modApplyStrategy);
        }

        public ICardCell Create(CardCellModel model, ICardCellView view)
        {
            // A hidden cell gets no text, so its number is not shown in the view.
            if (!model.IsHidden)
            {
                view.SetText(model.Number.ToString());
            }

            return new CardCell(model, view, _daubApplier, _xpApplier, _modApplier, _errorHandler);
        }

        public void Dispose()
        {
            // This also disposes the daub applier, which was passed in rather than created here.
            _daubApplier.Dispose();
            _modApplier.Dispose();
            _xpApplier.Dispose();
        }
    }
}
