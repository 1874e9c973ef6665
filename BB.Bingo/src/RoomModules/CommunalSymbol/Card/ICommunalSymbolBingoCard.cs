/*
 * Extends a bingo card with disposal and with a method that updates its cell indexes from a card
 * effect model.
 */
using System;
using BB.Bingo.RoomBasis.BingoCards.Card;
using BB.Bingo.RoomModules.CommunalSymbol.Common.Models;

namespace BB.Bingo.RoomModules.CommunalSymbol.Card
{
	internal interface ICommunalSymbolBingoCard : IBingoCard, IDisposable
	{
		void UpdateCellIndexes(CommunalSymbolCardEffectModel cardEffectModel);
	}
}
