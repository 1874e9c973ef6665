/*
 * Builds Bingo 90 cells that all share one daub applier, one XP applier and one mod applier. The
 * XP and mod appliers are created once in the constructor and bound to layout nodes taken from the
 * room view. Dispose releases those three shared appliers but not the error handler.
 */
using System;
using BB.Bingo.Common.Nodes;
using BB.Bingo.Room.Common.Layout;
using BB.Bingo.RoomBasis.BingoCards.Card;
using BB.Bingo.RoomBasis.BingoCards.Card.Cell;
using BB.Bingo.RoomBasis.BingoCards.Card.DaubApplier;
using BB.Bingo.RoomBasis.BingoCards.Card.ModApplier;
using BB.Bingo.RoomBasis.BingoCards.Card.XpApplier;
using BB.Bingo.RoomBasis.Bingo90.Card.Views;
using BB.Features.ErrorHandling;
using JetBrains.Annotations;

namespace BB.Bingo.RoomBasis.Bingo90.Card
{
	[UsedImplicitly(ImplicitUseTargetFlags.WithMembers)]
	internal class Bingo90CardCellFactory : IBingo90CardCellFactory
	{
		[NotNull] private readonly IDaubApplier _daubApplier;
		[NotNull] private readonly IModApplier _modApplier;
		[NotNull] private readonly IXpApplier _xpApplier;
		[NotNull] private readonly IErrorHandler _errorHandler;

		public Bingo90CardCellFactory([NotNull] IDaubApplier daubApplier,
		                              [NotNull] Func<ReferenceRenderNode, IXpApplier> xpApplierFactory,
		                              [NotNull] IModApplyStrategyFactory modApplyStrategyFactory,
		                              [NotNull] Func<IModApplyStrategy, IModApplier> modApplierFactory,
		                              [NotNull] IBingoRoomLayoutView bingoRoomLayoutView,
		                              [NotNull] IErrorHandler errorHandler)
		{
			_daubApplier = daubApplier;
			_errorHandler = errorHandler;

			// The layout view is searched for the "xp_animations" and "mod_animations" nodes only
			// here, so every cell created later animates into the same two nodes.
			_xpApplier = xpApplierFactory.Invoke(bingoRoomLayoutView.GetNode<ReferenceRenderNode>("xp_animations"));
			var modLayoutStrategy = modApplyStrategyFactory.Create(bingoRoomLayoutView.GetNode<ReferenceRenderNode>("mod_animations"));
			_modApplier = modApplierFactory.Invoke(modLayoutStrategy);
		}

		public ICardCell Create(CardCellModel model, ICardCellView view)
		{
			// Hidden cells keep whatever text their view already has; other cells show their
			// number as a decimal string.
			if (!model.IsHidden)
				view.SetText($"{model.Number}");

			// The view arrives typed as ICardCellView, so this cast throws InvalidCastException if
			// it is not an IBingo90CardCellView.
			return new Bingo90CardCell(model, (IBingo90CardCellView) view, _daubApplier, _xpApplier, _modApplier, _errorHandler);
		}

		public void Dispose()
		{
			_daubApplier.Dispose();
			_modApplier.Dispose();
			_xpApplier.Dispose();
		}
	}
}
