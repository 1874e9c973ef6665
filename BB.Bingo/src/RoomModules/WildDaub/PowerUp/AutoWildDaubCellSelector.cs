/*
 * Picks one cell for an automatic wild daub from the cards that are active. The pool holds every
 * cell that is not daubed and has neither the FreeSpace nor the InstantWin modifier. The selector
 * walks _randomPriority in order and returns a random pool cell carrying the first modifier that
 * any pool cell has. If no pool cell has any of those modifiers, it picks from the whole pool. An
 * empty pool returns false and null.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BB.Bingo.Room.Common.Mods;
using BB.Bingo.RoomBasis.BingoCards.Card;
using BB.Bingo.RoomBasis.BingoCards.Card.Cell;

namespace BB.Bingo.RoomModules.WildDaub.PowerUp
{
	internal class AutoWildDaubCellSelector : IAutoWildDaubCellSelector
	{
		private readonly Random _random;

		/// <summary>
		/// Order decides the winner: a single MegaTreasure cell is chosen over any number of
		/// Treasure or coin cells.
		/// </summary>
		private readonly BingoModifiers[] _randomPriority = new BingoModifiers[]
		{
			BingoModifiers.MegaTreasure,
			BingoModifiers.Treasure,
			BingoModifiers.BigCoin,
			BingoModifiers.SmallCoin
		};


		public AutoWildDaubCellSelector(Random random)
		{
			_random = random;
		}

		private bool TryGetRandomCell(ICardCell[] cells, out ICardCell randomCell)
		{
			if (cells.Length == 0)
			{
				randomCell = null;
				return false;
			}
			// Next(n) yields 0..n-1, so the index is always valid; the empty check above keeps n
			// above zero.
			int selectCellIndex = _random.Next(cells.Length);
			var currentCell = cells[selectCellIndex];
			randomCell = currentCell;
			return true;
		}

		public bool TryGenerateAutoWildCell(IReadOnlyCollection<IBingoCard> cards, out ICardCell generatedCard)
		{
			var availableCells = cards.Where(c => c.IsActive)
			                          .SelectMany(c => c.Cells)
			                          .Where(CheckIsAvailableCell)
			                          .ToArray();
			if (availableCells.Length != 0)
			{
				for (int i = 0; i < _randomPriority.Length; i++)
				{
					if (TryGetRandomCell(availableCells.Where(cell => cell.WithActiveMode(_randomPriority[i])).ToArray(), out generatedCard))
					{

						return true;
					}
				}
				// Reached only when no pool cell has a priority modifier; the pool is known to be
				// non-empty here, so this always succeeds.
				return TryGetRandomCell(availableCells, out generatedCard);
			}
			generatedCard = null;
			return false;
		}

		private static bool CheckIsAvailableCell(ICardCell cell)
		{
			return !cell.IsDaubed && !cell.WithActiveMode(BingoModifiers.FreeSpace) && !cell.WithActiveMode(BingoModifiers.InstantWin);
		}
	}
}
