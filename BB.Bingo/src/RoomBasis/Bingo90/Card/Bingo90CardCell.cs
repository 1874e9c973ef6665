/*
 * Wraps a Bingo 90 card cell so that its view's background-style and bingo-text-colour requests
 * are raised again with the cell itself as sender, which lets listeners tell which cell changed.
 */
using System;
using BB.Bingo.RoomBasis.BingoCards.Card.Cell;
using BB.Bingo.RoomBasis.BingoCards.Card.DaubApplier;
using BB.Bingo.RoomBasis.BingoCards.Card.ModApplier;
using BB.Bingo.RoomBasis.BingoCards.Card.XpApplier;
using BB.Bingo.RoomBasis.Bingo90.Card.Views;
using BB.Features.ErrorHandling;
using JetBrains.Annotations;
using Monosyne;

namespace BB.Bingo.RoomBasis.Bingo90.Card
{
	[UsedImplicitly(ImplicitUseTargetFlags.WithMembers)]
	internal class Bingo90CardCell : CardCell, IBingo90CardCell
	{
		/// <summary>
		/// Both events start with a no-op handler, so the forwarding lambdas in the constructor can
		/// raise them even when nothing has subscribed.
		/// </summary>
		public event Action<IBingo90CardCell, Bingo90CellBackgroundStyle> CellBackgroundChanged = static (_, _) => {};
		public event Action<IBingo90CardCell, Color> ChangeCellTextToBingoRequested = static (_, _)  => { };
		
		public Bingo90CardCell(CardCellModel model, IBingo90CardCellView view, IDaubApplier daubApplier, IXpApplier xpApplier, IModApplier modApplier, IErrorHandler errorHandler) 
			: base(model, view, daubApplier, xpApplier, modApplier, errorHandler)
		{
			view.CellBackgroundChanged += style => CellBackgroundChanged(this, style);
            view.ChangeCellTextToBingoRequested += color => ChangeCellTextToBingoRequested(this, color);
		}
	}
}
