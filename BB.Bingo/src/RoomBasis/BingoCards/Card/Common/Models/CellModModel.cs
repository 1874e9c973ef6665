/*
 * Mutable state of a modifier on one cell: type, cell index, state and static-mode flag, plus
 * parameters fixed at construction. New instances start WaitingForActivation with empty parameters
 * unless these are given.
 */
using System;
using BB.Bingo.RoomBasis.BingoCards.Card.Cell;
using BB.Bingo.Room.Common.Mods;

namespace BB.Bingo.RoomBasis.BingoCards.Card.Common.Models
{
	public class CellModModel
	{
		public CellModState State;
		public int Index;
		public BingoModifiers Type;
		public bool IsStaticMode;

		public string Parameters { get; }

		public CellModModel(
			BingoModifiers type,
			int index,
			string parameters = "",
			CellModState state = CellModState.WaitingForActivation)
		{
			Parameters = parameters;
			Index = index;
			Type = type;
			State = state;
		}
	}
}
